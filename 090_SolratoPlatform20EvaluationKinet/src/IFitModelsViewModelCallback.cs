/*
 * Lets the fit-models view apply kinetics or affinity fit models, affinity ranges and constant
 * Rmax, fit all or only the selected series, and refresh the workspace and thumbnails. It also
 * checks whether initial values are correct and returns the series to recalculate as a read-only
 * collection. ApplyConstantRmaxControl takes a list of series to leave out.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IFitModelsViewModelCallback
    {
        bool IsFitModelsEnabled { get; }

        bool CheckInitialValueCorrectness();

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        ReadOnlyCollection<SeriesModel> GetSeriesForRecalculation();

        IEnumerable<SeriesModel> SelectedSeriesModels { get; }
        void KineticsFitModelApplied();
        void AffinityFitModelApplied();
        void AffinityRangeSettingsApplied();
        void ConstantRmaxApplied();
        void ShowApplyRmaxAdjustmentDialog();
        void FitAllOrSelectedSeries();
        void ApplyConstantRmaxControl(List<SeriesModel> exceptSeriesModels);
        void UpdateWorkspaceAndAllThumbnails();
        void UpdateWorkspaceAndThumbnails(IEnumerable<SeriesModel> changedSeriesModels);
    }
}
