/*
 * Builds the sensorgram evaluation item for an export. It creates the item, attaches it to the
 * supplied evaluation data, fills its settings from the settings-panel view models and the export
 * data provider, then adds a table and per-group curve data. Curve groups are first reordered to
 * match the thumbnail list, so the table and curve steps see the same order. During the export the
 * marker model's IsCurveMarkersFromGlobalAssignment flag is held true; a finally block clears it
 * on success, on the early null return and when a step throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Sensorgram;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Sensorgram
{
    internal class ExportServiceSensorgram : ExportServiceEvaluationItemBase
    {
        /// <summary>
        /// Returns a failed result when evaluationData is null; otherwise the table and curve
        /// results are combined under itemName. Exceptions from sorting or AddSettings are not
        /// caught here and reach the caller, after the finally block has cleared the marker flag.
        /// </summary>
        internal static EvaluationExportResult ExportEvaluation(string itemName, 
            SensorgramExportDataProvider exportDataProvider,
            IEnumerable<EvaluationManagement.EvalItemSettingsPanel.ISettingsPanelItemViewModel> settingItems,
            EvaluationData evaluationData,
            bool isExcludeChartData)
        {
            try
            {
                if (evaluationData == null)
                {
                    return new EvaluationExportResult { IsSuccess = false };
                }

                var results = new List<EvaluationExportResult>();

                var sensorgramModel = exportDataProvider.SensorgramModel;
                var hasPendingResultUpdates = sensorgramModel.HasPendingResultUpdates;
                exportDataProvider.SensorgramModel.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;

                // Each thumbnail group is cast to CurveGroupViewModel, so a group of another type
                // throws InvalidCastException; the resulting key list sets the export order.
                var sortedGroups = exportDataProvider.ThumbnailListViewModel.Groups.Select(g => ((CurveGroupViewModel)g).Group.GroupKey).ToList();
                var sortedCurveGroups = SortCurveGroups(sensorgramModel.SubtractedCurveGroups.ToList(), sortedGroups);

                var evalItem = EvaluationItemFactory.CreateEvaluationItem(
                    EvaluationItemType.Sensorgram, itemName, sensorgramModel.IsGxPPublishedProcedure, hasPendingResultUpdates);
                // The item is added to evaluationData before it is filled, so if a later step
                // throws, the partly filled item is already in evaluationData.
                evaluationData.AddEvalItem(evalItem);
                
                AddSettings(exportDataProvider, settingItems, evalItem);

                evalItem.Settings = ExportServiceSelectionSettingsHelper.GetSelectionSettings(
                    exportDataProvider.DashboardTableViewModel.SensorgramTableViewModel.MarkerAssignmentViewModel);

                var tableResult = ExportServiceSensorgramTable.AddTable(
                    evalItem, exportDataProvider, sortedCurveGroups);
                results.Add(tableResult);

                var curveResult = ExportServiceSensorgramCurve.AddCurveData(
                    evalItem, exportDataProvider, sortedCurveGroups, isExcludeChartData);
                results.Add(curveResult);

                return EvaluationExportResult.CombineResults(results, itemName);
            }
            finally
            {
                exportDataProvider.SensorgramModel.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
            }
        }

        /// <summary>
        /// Creates a fresh SensorgramSettings first, so every later assignment writes into it. Each
        /// OfType&lt;...&gt;().First() call throws InvalidOperationException when settingItems has
        /// no item of that type, so settingItems must contain an InjectionsViewModel, a
        /// SensorgramCurveSubtractionViewModel and a ColorByViewModel.
        /// </summary>
        private static void AddSettings(SensorgramExportDataProvider exportDataProvider, IEnumerable<EvaluationManagement.EvalItemSettingsPanel.ISettingsPanelItemViewModel> settingItems, EvaluationItem evalItem)
        {
            evalItem.EvaluationItemTypeSpecific.Sensorgram.Settings = new SensorgramSettings();

            evalItem.EvaluationItemTypeSpecific.Sensorgram.Settings.InjectionAssignment =
                ExportServiceInjectAssignmentHelper.GetInjectAssignmentSettings(settingItems.OfType<EvaluationManagement.CurveInjection.ViewModels.InjectionsViewModel>().First());

            evalItem.EvaluationItemTypeSpecific.Sensorgram.Settings.Alignment =
                ExportServiceAlignmentHelper.GetSensorgramAlignment(exportDataProvider.SensorgramChartViewModel.AlignmentsViewModel);

            evalItem.EvaluationItemTypeSpecific.Sensorgram.Settings.SensorgramSubtraction =
                ExportServiceSensorgramSubtractionHelper.GetSensorgramSubtraction(
                    exportDataProvider.SensorgramModel.CurveSubtractionModel,
                    settingItems.OfType<SensorgramPresentation.ViewModels.CurveSubtraction.SensorgramCurveSubtractionViewModel>().First());

            evalItem.EvaluationItemTypeSpecific.Sensorgram.Settings.DataGrouping =
                ExportServiceDataGroupingHelper.GetDataGrouping(
                    exportDataProvider.GroupingMode, exportDataProvider.GroupingChoicesDisplayString);

            // ColorBy stores only the display name of the selected choice, not the choice object.
            evalItem.EvaluationItemTypeSpecific.Sensorgram.Settings.ColorBy =
                settingItems.OfType<EvaluationManagement.ChartSettings.ColorBy.ColorByViewModel>().First().SelectedColorByChoice.DisplayName;

            evalItem.EvaluationItemTypeSpecific.Sensorgram.Settings.RemoveRange =
                ExportServiceRemoveRangeSettingsHelper.GetRemoveRangeSettings(
                    exportDataProvider.SensorgramChartViewModel.SensorgramChartSettingsViewModel.SensorgramChartRangesViewModel);
        }

        /// <summary>
        /// Looks up each key in turn, so the output follows groupKeysInSortOrder. Groups whose key
        /// is not listed are dropped, and a key listed twice yields the same group twice. A key
        /// with no matching group makes First throw InvalidOperationException. Example: keys [B, A]
        /// over groups [A, B, C] give [B, A].
        /// </summary>
        protected static List<CurveGroupModel> SortCurveGroups(List<CurveGroupModel> curveGroupModels, IEnumerable<string> groupKeysInSortOrder)
        {
            var sortedCurveGroups = new List<CurveGroupModel>();

            foreach (var groupKey in groupKeysInSortOrder)
            {
                sortedCurveGroups.Add(
                    curveGroupModels.First(s => s.GroupKey.Equals(groupKey)));
            }

            return sortedCurveGroups;
        }
    }
}
