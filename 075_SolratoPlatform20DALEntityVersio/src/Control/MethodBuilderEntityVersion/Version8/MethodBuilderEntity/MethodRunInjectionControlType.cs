/*
 * Control role of a run injection; None is 0, so a default-initialized field reads as None.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    public enum MethodRunInjectionControlType
    {
        None, PositiveControl, NegativeControl, BlankControl
    }
}
