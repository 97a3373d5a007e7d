/*
 * Single notification raised when the data label selection changes.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface IDataLabelsViewModelCallback
    {
        void DataLabelSelectionChanged();
    }
}
