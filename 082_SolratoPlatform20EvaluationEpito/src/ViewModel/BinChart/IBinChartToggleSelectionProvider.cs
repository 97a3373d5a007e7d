/*
 * Tells whether bin-chart selection works in toggle mode.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart
{
  public interface IBinChartToggleSelectionProvider
  {
    bool IsToggleSelection { get; }
  }
}
