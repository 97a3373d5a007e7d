/*
 * Notifies the owner that the data label selection has changed.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap
{
    public interface IDataLabelsViewModelCallback
    {
        void DataLabelSelectionChanged();
    }
}
