/*
 * Lets sample chart ranges read the last selected series, the selected sample curves, and either
 * the selected or all series. It requests workspace and thumbnail refreshes and reports fit-model
 * updates and the toggling of remove ranges.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface ISampleChartRangesCallback
    {
        SeriesModel LastSelectedSeriesModel { get; }
        IEnumerable<KinCurveModel> SelectedSampleCurves { get; }
        void UpdateWorkspaceAndThumbnailsAndRescaleIfNeeded(IEnumerable<SeriesModel> changedSeriesModels);
        IEnumerable<SeriesModel> SelectedSeriesModels { get; }
        void UpdateWorkspaceAndAllThumbnails();
        IEnumerable<SeriesModel> AllSeriesModels { get; }
        void FitModelUpdated();
        void RemoveRangesActivatedOrDeactivated();
    }
}
