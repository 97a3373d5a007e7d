/*
 * Declares callbacks for a classification change, either overall or for one given series.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
    public interface IClassificationChangeCallback
    {
        void ClassificationChanged();
        void ClassificationChangedForSeries(SeriesModel series);
    }
}
