/*
 * Colors for quality-control residual boundaries; Red is zero, the default.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public enum QualityControlResidualBoundaryColor
    {
        Red = 0,
        Green = 1
    }
}
