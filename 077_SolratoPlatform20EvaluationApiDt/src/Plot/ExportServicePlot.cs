using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Plot
{
   /// <summary>
   /// Provides methods to export the contents of a <see cref="PlotViewModel"/> view 
   /// model into an <see cref="ApiEvaluationData"/> data structure that can then be serialized
   /// </summary>
   internal class ExportServicePlot : ExportServiceEvaluationItemBase
   {
      #region internal methods

      /// <summary>
      /// Exports the model assigned to the provided <paramref name="plotViewModel"/>
      /// into an <see cref="ApiEvaluationData"/>
      /// </summary>
      /// <param name="itemName">New item name.</param>
      /// <param name="plotViewModel">Item to export.</param>
      /// <param name="evaluationData">Container to write item's content to. If null the export fails.</param>
      /// <param name="isExcludeChartData"> Whether the export should exclude the chart data or not</param>
      /// <returns>
      /// An <see cref="EvaluationExportResult"/> containing information about the
      /// success of the export operation, and in case of a failed validation, containing 
      /// instances of the <see cref="IEvaluationResult"/> to explain the reasons for the 
      /// validation failure
      /// </returns>
      internal static EvaluationExportResult ExportEvaluation(string itemName, PlotViewModel plotViewModel,
                                                              EvaluationData evaluationData, bool isExcludeChartData)
      {
         try
         {
            // A null container fails the export with no error description. The marker flag below
            // is still reset by the finally block.
            if (evaluationData == null)
               return new EvaluationExportResult {IsSuccess = false};

            // Read before anything is changed, so the item records the pending state as it was
            // when the export was called.
            var hasPendingResults = plotViewModel.HasPendingResultUpdates;

            // The following is required as this information (data within the set is being modified within this method) is somehow embedded in the viewmodel, 
            // meaning it is inherently ok to modify the model and then rely on the UI to redraw and store this change.
            // However that is not ok in this case as modifying the model includes modifying the viewmodel
            plotViewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;

            // Collects the table and curve results so both run even if one fails, and are combined
            // into one result at the end.
            var result = new List<EvaluationExportResult>();
            // The thumbnail list gives the group order shown to the user; the table and curve data
            // are exported in that order.
            var groupKeysInSortOrder = plotViewModel.ThumbnailListViewModel.Groups.Select(g => ((EvaluationManagement.CurveGrouping.ViewModels.CurveGroupViewModel)g).Group.GroupKey).ToList();
            var evaluationItem = EvaluationItemFactory.CreateEvaluationItem(EvaluationItemType.Plot, itemName,
                                                                            plotViewModel.Model.IsGxPPublishedProcedure,
                                                                            hasPendingResults);
            // The item is added to the container before it is filled. If a later step throws, the
            // container already holds a partly filled item.
            evaluationData.AddEvalItem(evaluationItem);

            AddSettings(plotViewModel, evaluationItem);

            // This replaces whatever Settings the factory assigned to the item.
            evaluationItem.Settings = ExportServiceSelectionSettingsHelper.GetSelectionSettings(plotViewModel.DashboardPlotChartViewModel.MarkerAssignmentViewModel);

            var sortedCurveGroups = GetSortedCurveGroups(plotViewModel, groupKeysInSortOrder);

            var tableResult = ExportServicePlotTable.AddTable(evaluationItem, plotViewModel, sortedCurveGroups);
            result.Add(tableResult);

            var curveResult = ExportServicePlotCurve.AddCurveData(evaluationItem, plotViewModel, sortedCurveGroups, isExcludeChartData);
            result.Add(curveResult);

            // Unlike the table and curve steps, this returns no result, so any failure here is not
            // part of the combined result.
            ExportServicePlotCurveAnalysisTable.AddTables(plotViewModel, evaluationItem);

            return EvaluationExportResult.CombineResults(result, itemName);
         }
         finally
         {
            // Always resets the flag set above, including on early return or exception, so the
            // view model is not left in the global-assignment state.
            plotViewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
         }
      }

      /// <summary>
      /// Plot settings are created first; the adjustment, boundary, analysis and prediction steps
      /// below write into this object and need it to exist.
      /// </summary>
      private static void AddSettings(PlotViewModel viewModel, EvaluationItem evalItem)
      {
         evalItem.EvaluationItemTypeSpecific.Plot.Settings = new PlotSettings
                                                             {
                                                                DataGrouping = ExportServiceDataGroupingHelper.GetDataGrouping(viewModel.PlotGroupingViewModel.GroupingMode,
                                                                                                                               viewModel.PlotGroupingViewModel.GroupingChoicesDisplayString),
                                                                InjectionAssignment = new InjectionAssignmentVariableOnly
                                                                                      {
                                                                                         UseVariableInformationFrom =
                                                                                            ExportServiceInjectAssignmentHelper.GetUseVariableInformationFrom(
                                                                                               viewModel
                                                                                                  .InjectionsViewModel)
                                                                                      },
                                                                AxisSettings = ExportServiceAxisSettingsHelper.GetAxisSettings(viewModel.AxisSettingsViewModel)
                                                             };

         // Must run after Plot.Settings is assigned, because it sets a property on that object.
         GetAdjustmentSettings(viewModel, evalItem);

         GetBoundarySettings(viewModel, evalItem);

         evalItem.EvaluationItemTypeSpecific.Plot.Settings.CurveAnalysis = ExportServiceCurveAnalysisHelper.GetCurveAnalysis(viewModel.Model.CurveAnalysisSettingsModel);
         evalItem.EvaluationItemTypeSpecific.Plot.Settings.BinderPrediction = ExportServicePredictionSettingsHelper.GetPredictionModeEnumData(viewModel.MachineLearningViewModel.MachineLearningSettingsViewModel);
         evalItem.EvaluationItemTypeSpecific.Plot.Settings.BinderPredictionModel = ExportServicePredictionSettingsHelper.GetBinderPredictionModelSettings(viewModel.MachineLearningViewModel.MachineLearningSettingsViewModel);

         evalItem.EvaluationItemTypeSpecific.Plot.Settings.ColorBy = viewModel.ColorByViewModel.SelectedColorByChoice.DisplayName;
      }

      private static void GetBoundarySettings(PlotViewModel viewModel, EvaluationItem evalItem)
      {

         // Boundaries must be assigned first; the following lines set properties on this object.
         evalItem.EvaluationItemTypeSpecific.Plot.Settings.Boundaries = ExportServiceBoundariesHelper.GetBoundaries(viewModel.BoundariesSettingsViewModel);
         evalItem.EvaluationItemTypeSpecific.Plot.Settings.Boundaries.ControlBasedCutOffSettings =
            ExportServiceBoundariesHelper.GetControlBasedCutOffSettings(viewModel.BoundariesSettingsViewModel);
         evalItem.EvaluationItemTypeSpecific.Plot.Settings.Boundaries.BindingLevelScreenCutOffSettings =
            ExportServiceBoundariesHelper.GetBindingLevelScreenCutOffSettings(viewModel.BoundariesSettingsViewModel);
         evalItem.EvaluationItemTypeSpecific.Plot.Settings.Boundaries.ManualCutOffSettings =
            ExportServiceBoundariesHelper.GetManualCutOffSettings(viewModel.BoundariesSettingsViewModel);
         evalItem.EvaluationItemTypeSpecific.Plot.Settings.Boundaries.Ranking = ExportServiceBoundariesHelper.GetRanking(viewModel.BoundariesSettingsViewModel, viewModel.Model.BoundariesSettings);
      }

      private static void GetAdjustmentSettings(PlotViewModel viewModel, EvaluationItem evalItem)
      {
         // Adjustments must be assigned before the two optional parts below, which are attached to
         // it.
         evalItem.EvaluationItemTypeSpecific.Plot.Settings.Adjustments =
            ExportServiceAdjustmentsHelper.GetAdjustments(viewModel.ReportPointAdjustmentsViewModel);

         // Blank subtraction settings are only filled when that adjustment is active; otherwise
         // they keep whatever GetAdjustments produced.
         if (viewModel.ReportPointAdjustmentsViewModel.BlankAdjustmentsActive)
            evalItem.EvaluationItemTypeSpecific.Plot.Settings.Adjustments.BlankSubtractionSettings =
               ExportServiceAdjustmentsHelper.GetBlankSubtractionSettings(viewModel);

         // The same rule applies to the adjustment-for-controls settings.
         if (viewModel.ReportPointAdjustmentsViewModel.AdjustmentForControlAdjustmentsActive)
            evalItem.EvaluationItemTypeSpecific.Plot.Settings.Adjustments.AdjustmentForControlsSettings =
               ExportServiceAdjustmentsHelper.GetAdjustmentForControlsSettings(viewModel.Model.ReportPointAdjustmentModel.AdjustmentForControlModel);
      }

      /// <summary>
      /// Sorts curve groups based on the group keys
      /// </summary>
      /// <returns> A list of group models in their sorted order </returns>
      private static List<PlotCurveGroupModel> GetSortedCurveGroups(PlotViewModel plotViewModel, List<string> groupKeysInSortOrder)
      {
         var curveGroups = plotViewModel.Model.GroupingModel.PlotCurveGroups.ToList();
         return SortCurveGroups(curveGroups, groupKeysInSortOrder);
      }

      private static List<PlotCurveGroupModel> SortCurveGroups(List<PlotCurveGroupModel> plotCurveGroupModels, IEnumerable<string> groupKeysInSortOrder)
      {
         var sortedCurveGroups = new List<PlotCurveGroupModel>();

         // The result holds one group per key, in key order. A group whose key is missing from the
         // list is left out. A key with no matching group makes First throw, which is not caught
         // in this class.
         foreach (var groupKey in groupKeysInSortOrder)
            sortedCurveGroups.Add(plotCurveGroupModels.First(s => s.GroupKey.Equals(groupKey)));

         return sortedCurveGroups;
      }

      #endregion
   }
}
