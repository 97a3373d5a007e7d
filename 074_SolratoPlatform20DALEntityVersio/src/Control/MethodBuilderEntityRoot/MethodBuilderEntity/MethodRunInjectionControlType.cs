/*
 * Control roles for a method-run injection; None is 0, which is also the default value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    public enum MethodRunInjectionControlType
    {
        None,
        PositiveControl,
        NegativeControl,
        BlankControl
    }
}
