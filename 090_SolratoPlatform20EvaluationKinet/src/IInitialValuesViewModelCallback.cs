/*
 * Lets the initial-values view read the last selected series and whether fitting is enabled. It
 * fetches the series to recalculate as a read-only collection and hands them back to one of two
 * update methods, then reports that an initial value was updated.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IInitialValuesViewModelCallback
    {
        SeriesViewModel LastSelectedSeriesViewModel { get; }
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        ReadOnlyCollection<SeriesModel> GetSeriesForRecalculation();
        void UpdateAtInitialValueChangedForKdFittedRmaxDividedByKdConstantRmax(ReadOnlyCollection<SeriesModel> seriesForRecalculation);
        void UpdateAtInitialValueChanged(ReadOnlyCollection<SeriesModel> seriesForRecalculation);
        void InitialValueUpdated();
        bool IsFitModelsEnabled { get; }
    }
}
