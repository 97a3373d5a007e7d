/*
 * Run injection control roles numbered 0 to 3; None is the default value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    public enum MethodRunInjectionControlType
    {
        None, PositiveControl, NegativeControl, BlankControl
    }
}
