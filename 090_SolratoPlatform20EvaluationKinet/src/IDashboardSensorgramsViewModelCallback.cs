/*
 * Lets the sensorgram view request chart, workspace and thumbnail refreshes, with optional
 * rescaling for changed series. It also reports log-scale and fit-model changes and reads the
 * current purpose and the selected series.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IDashboardSensorgramsViewModelCallback
    {
        void UpdateCharts();
        void IsAffinityXAxisLogarithmicScaleChanged(bool value);
        KineticsAffinityPurpose KineticsAffinityPurpose { get; }
        void UpdateWorkspaceAndAllThumbnails();
        void UpdateWorkspaceAndThumbnailsAndRescaleIfNeeded(IEnumerable<SeriesModel> changedSeriesModels);
        void FitModelUpdated();
        IEnumerable<SeriesModel> SelectedSeriesModels { get; }
    }
}
