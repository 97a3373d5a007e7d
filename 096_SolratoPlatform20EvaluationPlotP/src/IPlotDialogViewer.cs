/*
 * Shows a dialog for a given view model and hides it again.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
  public interface IPlotDialogViewer
  {
    void ShowDialog(object viewModel);

    void HideDialog();
  }
}
