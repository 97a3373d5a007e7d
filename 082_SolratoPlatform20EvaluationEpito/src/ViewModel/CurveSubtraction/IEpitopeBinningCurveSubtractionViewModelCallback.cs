/*
 * Notifications when the selected blank injection or blank definition changes.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveSubtraction
{
  public interface IEpitopeBinningCurveSubtractionViewModelCallback
  {
    void SelectedBlankInjectionChanged();
    void SelectedBlankDefinitionChanged();
  }
}
