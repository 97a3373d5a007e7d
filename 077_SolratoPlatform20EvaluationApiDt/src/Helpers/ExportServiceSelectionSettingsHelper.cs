/*
 * Copies the marker assignment view model's excluded-data and curve-marker visibility flags into
 * an API selection settings object.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Api = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    public static class ExportServiceSelectionSettingsHelper
    {
        public static Api.Settings GetSelectionSettings(
            MarkerAssignmentViewModel markerAssignmentViewModel)
        {
            return new Api.Settings
            {
                ShowExcludedData = markerAssignmentViewModel.IsExcludedDataShown,
                ShowCurveMarkers = markerAssignmentViewModel.IsCurveMarkersShown
            };
        }
    }
}
