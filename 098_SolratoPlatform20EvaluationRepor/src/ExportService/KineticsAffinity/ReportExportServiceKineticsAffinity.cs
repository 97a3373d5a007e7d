/*
 * Builds the kinetics & affinity part of a report from a live view model. It temporarily switches
 * the view model into a show-everything state and adds a report item to the evaluation. It then
 * fills that item with grouping text, the result table, one sample or affinity curve section, the
 * on/off-rate and Kd plot sections, and thumbnail settings. Group keys come from the thumbnail
 * list's group order, which drives both the 1-based group numbers and the series list handed to
 * the table and curve exporters. Each exporter's result is collected and merged at the end, and a
 * finally block puts the view-model state and series selection back as they were.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.KineticsAffinity
{
    /// <summary>
    ///     Responsible to provide methods to export ReportEvaluationItemKineticsAffinity specific data.
    /// </summary>
    internal class ReportExportServiceKineticsAffinity : ReportExportServiceEvaluationItemBase
    {
        #region ExportEvaluation

        //------------------------------------------------------------------------
        /// <summary>
        ///     Exports the evaluation.
        /// </summary>
        /// <param name="itemName">
        ///     The item Name.
        /// </param>
        /// <param name="kineticsAffinityViewModel">
        ///     The kinetics & affinity view model.
        /// </param>
        /// <param name="reportEvaluation">
        ///     The report evaluation.
        /// </param>
        /// <returns>
        ///     The <see cref="ReportDataExportResult" />.
        /// </returns>
        internal static ReportDataExportResult ExportEvaluation(string itemName, KineticsAffinityViewModel kineticsAffinityViewModel, ReportEvaluation reportEvaluation)
        {
            var model = kineticsAffinityViewModel.Model;
            VisibleAcceptanceState initialVisAccState = kineticsAffinityViewModel.DashboardResultTableViewModel.VisibleAcceptanceState;
            // Picks a value that differs from the initial state, so the two-step assignments below
            // always end on a change: an initial All gives Accepted, so the sequence is Accepted
            // then All; an initial Accepted gives All, then All again.
            VisibleAcceptanceState visAccStateShowingAll = initialVisAccState == VisibleAcceptanceState.All
                ? VisibleAcceptanceState.Accepted
                : VisibleAcceptanceState.All;

            // Snapshot taken before the try so the finally block can restore selection for every
            // series, visible or hidden, whatever the export changes.
            var initialHiddenSeries = model.SeriesModelProvider.VisibleAndHiddenSeriesModels.ToList();
            var initialSelectedSeries = model.SeriesSelection.SelectedSeriesModels.ToList();
            
            try
            {
                // Returning here still runs the finally block, which writes the captured states
                // back.
                if (reportEvaluation == null)
                {
                    return new ReportDataExportResult { IsSuccess = false };
                }

                List<ReportDataExportResult> allResults = new List<ReportDataExportResult>();

                // Switched on for the duration of the export and switched off again in finally,
                // even when an exporter throws.
                model.SeriesModelProvider.AlwaysIgnoreClassifications = true;
                kineticsAffinityViewModel.DashboardResultTableViewModel.VisibleAcceptanceState =
                    visAccStateShowingAll;
                kineticsAffinityViewModel.DashboardResultTableViewModel.VisibleAcceptanceState = VisibleAcceptanceState.All;
                model.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;
                // The item is attached to the evaluation first and then filled in place by the
                // steps below.
                ReportEvaluationItemKineticsAffinity kinAffReportData = CreateKinAffReportData(itemName, model);
                reportEvaluation.AddEvalItem(kinAffReportData);

                AddGroupingInformation(kineticsAffinityViewModel, kinAffReportData);

                Dictionary<string, int> groupKeyToIndexMap = new Dictionary<string, int>();

                List<string> groupKeysInSortOrder = GetGroupKeysInSortOrder(kineticsAffinityViewModel);
                // The map and the series list both follow the thumbnail list's group order; the
                // map is never null here, so the table always gets a Group number column.
                InitializeGroupKeyToIndexMap(groupKeyToIndexMap, model, groupKeysInSortOrder);

                List<SeriesModel> visibleSortedSeries = GetVisibleSortedSeries(model, groupKeysInSortOrder).ToList();

                ReportDataExportResult result =
                    ReportExportServiceKineticsAffinityTable.AddTableToReportData(
                        kineticsAffinityViewModel,
                        groupKeyToIndexMap,
                        visibleSortedSeries,
                        kinAffReportData);

                allResults.Add(result);

                // Exactly one of the sample or affinity curve sections is exported, chosen by the
                // thumbnail type.
                AddSampleOrAffinityCurveData(
                    kineticsAffinityViewModel, 
                    groupKeyToIndexMap, 
                    kinAffReportData, 
                    allResults, 
                    visibleSortedSeries);
                AddKdAndOnOffRateCurveData(kineticsAffinityViewModel, kinAffReportData, allResults);

                SetThumbnailSettings(kinAffReportData, model);

                return ReportDataExportResult.CombineResults(allResults, itemName);
            }
            finally
            {
                model.SeriesModelProvider.AlwaysIgnoreClassifications = false;
                
                // restore original values
                kineticsAffinityViewModel.DashboardResultTableViewModel.VisibleAcceptanceState =
                    visAccStateShowingAll;

                kineticsAffinityViewModel.DashboardResultTableViewModel.VisibleAcceptanceState =
                    initialVisAccState;
                model.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
                
                // restore the selection state.
                foreach (var series in initialHiddenSeries)
                {
                    // Each series, hidden ones included, is reselected only if it was selected at
                    // the start; UpdateAll then applies the restored selection.
                    model.SeriesSelection.SetSelection(series, initialSelectedSeries.Contains(series));
                }
                model.SeriesSelection.UpdateAll();
            }
        }
        
        #endregion
        #region Private methods

        private static ReportEvaluationItemKineticsAffinity CreateKinAffReportData(string itemName, KineticsAffinityModel kineticsAffinityModel)
        {
            return new ReportEvaluationItemKineticsAffinity(itemName, kineticsAffinityModel.GetType().Name, kineticsAffinityModel.IsGxPPublishedProcedure);
        }

        private static void AddSampleOrAffinityCurveData(KineticsAffinityViewModel kineticsAffinityViewModel, Dictionary<string, int> groupKeyToNumberMap,
            ReportEvaluationItemKineticsAffinity kinAffReportData, ICollection<ReportDataExportResult> allResults, IEnumerable<SeriesModel> visibleSortedSeries)
        {
            // The view model's thumbnail type decides the section; any value other than Kinetics
            // or Affinity throws, and the exception leaves ExportEvaluation after its finally
            // block runs.
            switch (kineticsAffinityViewModel.DashboardThumbnailsViewModel.KineticsThumbnailsViewModel.ThumbnailType)
            {
                case ThumbnailType.Kinetics:
                    var dataExportResult =
                        ReportExportServiceKineticsAffinitySampleCurve.AddSampleCurveDataToReportData(
                            kineticsAffinityViewModel,
                            groupKeyToNumberMap,
                            visibleSortedSeries,
                            kinAffReportData);
                    allResults.Add(dataExportResult);
                    break;
                case ThumbnailType.Affinity:
                    dataExportResult = ReportExportServiceKineticsAffinityAffinityCurve.AddAffinityCurveDataToReportData(kineticsAffinityViewModel, groupKeyToNumberMap, visibleSortedSeries, kinAffReportData);
                    allResults.Add(dataExportResult);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(kineticsAffinityViewModel), "Unhandled ThumbnailType value.");
            }
        }

        private static void AddKdAndOnOffRateCurveData(KineticsAffinityViewModel kineticsAffinityViewModel, ReportEvaluationItemKineticsAffinity kinAffReportData, ICollection<ReportDataExportResult> allResults)
        {
            // Adds the on/off-rate section before the Kd plot section, and each result is
            // collected separately.
            ReportDataExportResult dataExportResult =
                ReportExportServiceKineticsAffinityKdAndOnOffRateCurve.AddOnOffRateCurveDataToReportData(kineticsAffinityViewModel, kinAffReportData);
            allResults.Add(dataExportResult);
            
            dataExportResult =
                ReportExportServiceKineticsAffinityKdAndOnOffRateCurve.AddKdPlotCurveDataToReportData(kineticsAffinityViewModel, kinAffReportData);
            allResults.Add(dataExportResult);
        }

        private static void SetThumbnailSettings(ReportEvaluationItemKineticsAffinity kinAffReportData, KineticsAffinityModel kineticsAffinityModel)
        {
            // Read from the model's thumbnail settings, not from the view model used to choose the
            // curve section.
            kinAffReportData.IsAffinityThumbnailType =
                kineticsAffinityModel.ThumbnailSettings.ThumbnailType == ThumbnailType.Affinity;

            // ThumbnailSize is mapped to ReportThumbnailSize by enum member name.
            kinAffReportData.ThumbnailSize = EnumHelper.MapByName<ReportThumbnailSize>(kineticsAffinityModel.ThumbnailSettings.ThumbnailSize);
        }

        private static List<string> GetGroupKeysInSortOrder(KineticsAffinityViewModel kineticsAffinityViewModel)
        {
            // Groups are read in the order the thumbnail list holds them; every element is cast to
            // CurveGroupViewModel, so any other element type throws InvalidCastException.
            return kineticsAffinityViewModel.DashboardThumbnailsViewModel.ThumbnailListViewModel.Groups.Cast<CurveGroupViewModel>()
                .Select(g => g.Group.GroupKey).ToList();
        }

        private static IEnumerable<SeriesModel> GetVisibleSortedSeries(KineticsAffinityModel kineticsAffinityModel, IEnumerable<string> groupKeysInSortOrder)
        {
            var visibleSeries = kineticsAffinityModel.VisibleSeriesModelsIgnoreClassifications;
            var ret = new List<SeriesModel>();

            foreach (string groupKey in groupKeysInSortOrder)
            {
                // Takes the first visible series per group key; a key with no visible series makes
                // First throw InvalidOperationException. Example: keys [B, A] yield the first B
                // series, then the first A series.
                ret.Add(visibleSeries.First(s => s.GroupKey.Equals(groupKey)));
            }

            return ret;
        }

        private static void InitializeGroupKeyToIndexMap(Dictionary<string, int> groupKeyToNumberMap, KineticsAffinityModel model, IEnumerable<string> groupKeysInSortOrder)
        {
            // A null map means no numbering, so nothing is written.
            if (groupKeyToNumberMap == null)
            {
                return;
            }

            groupKeyToNumberMap.Clear();

            int sortIndex = 1;

            // Numbers start at 1 in group sort order, e.g. keys [B, A, C] map B to 1, A to 2, C to
            // 3; a repeated key makes Add throw ArgumentException.
            foreach (string groupKey in GetVisibleSortedSeries(model, groupKeysInSortOrder).Select(s => s.GroupKey))
            {
                groupKeyToNumberMap.Add(groupKey, sortIndex);
                sortIndex++;
            }
        }

        private static void AddGroupingInformation(KineticsAffinityViewModel viewModel, ReportEvaluationItemBase evalItemReport)
        {
            evalItemReport.DataGrouping = ToText(viewModel.KineticsAffinityGroupingViewModel.GroupingMode);
        }
        
        private static string ToText(KineticGroupingMode groupingMode)
        {
            // Every mode other than Serial, not only a parallel one, is reported as Parallel/2D.
            if (groupingMode != KineticGroupingMode.Serial)
            {
                return "Parallel/2D";
            }

            return "Serial";
        }

        #endregion
    }
}
