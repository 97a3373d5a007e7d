/*
 * Marks the control role of an injection. None is 0, so it is the value of any unset field.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity
{
    public enum MethodRunInjectionControlType
    {
        None,
        PositiveControl,
        NegativeControl,
        BlankControl
    }
}
