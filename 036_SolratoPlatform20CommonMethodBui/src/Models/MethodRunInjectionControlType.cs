/*
 * Marks an injection as no control, or as a positive, negative or blank control.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public enum MethodRunInjectionControlType
    {
        None,
        PositiveControl,
        NegativeControl,
        BlankControl
    }
}
