/*
 * Supplies tooltip text for the expected Rmax value.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IExpectedRmaxViewModel
    {
        string ExpectedRmaxToolTip { get; }
    }
}
