/*
 * Whether subtracted curve cycles are shown or hidden; Show is first, with value zero.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public enum SubtractedCurveCyclesVisibility
    {
        Show, Hide
    }
}
