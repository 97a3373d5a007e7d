/*
 * Builds the epitope binning evaluation item for export and attaches it to the evaluation data. It
 * fills the item's settings from the view model, then hands the table and sensorgram curve data to
 * the table and curve helpers and merges their two results. For the whole export the marker
 * model's IsCurveMarkersFromGlobalAssignment flag is true, so both helpers run with it set, and a
 * finally block always clears it again. Curve groups are reordered to the thumbnail list order
 * before curve data is added, while the curve group settings keep the grouping model's own order.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Binning;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Sensorgram;
using EpitopeBinningBusinessSensorgram = Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.EpitopeBinning
{
	class ExportServiceEpitopeBinning : ExportServiceEvaluationItemBase
	{
		/// <summary>
		/// Has only try/finally and no catch, so an exception from the casts or lookups here still
		/// reaches the caller, but only after the marker flag has been reset.
		/// </summary>
		internal static EvaluationExportResult ExportEvaluation(string itemName,
		                                                        EpitopeBinningViewModel epitopeBinningViewModel,
		                                                        EvaluationData evaluationData,
		                                                        bool isExcludeChartData)
		{
			try
			{
				// With no evaluation data nothing is created or added; the finally block still
				// runs and sets the flag to false, which costs nothing because the flag was never
				// set.
				if (evaluationData == null)
				{
					return new EvaluationExportResult {IsSuccess = false};
				}

	            List<EvaluationExportResult> exportResults = new List<EvaluationExportResult>();

				// Read before anything is changed and passed to the item factory, so the exported
				// item records whether results were pending when export began.
				bool hasPendingChanges = epitopeBinningViewModel.Model.HasPendingResultUpdates;

				// Stays true while the table and curve helpers run below and is cleared in the
				// finally block.
				epitopeBinningViewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;

				// Each thumbnail group is hard cast to CurveGroupViewModel, so a group of any
				// other type throws InvalidCastException.
				var curveGroupOrder = epitopeBinningViewModel.ThumbnailListViewModel.Groups.Select(g => ((EvaluationManagement.CurveGrouping.ViewModels.CurveGroupViewModel)g).Group.GroupKey).ToList();
				// A group whose key is missing from the thumbnail list is dropped from the curve
				// export.
				var curveGroupModels = SortCurveGroups(epitopeBinningViewModel.Model.GroupingModel.CurveGroups.ToList(),curveGroupOrder);

				// The item is added to the evaluation data before its settings are filled, so it
				// stays in the data even if a later step throws.
				EvaluationItem evalItem = EvaluationItemFactory.CreateEvaluationItem(EvaluationItemType.EpitopeBinning, itemName, epitopeBinningViewModel.Model.IsGxPPublishedProcedure, hasPendingChanges);
				evaluationData.AddEvalItem(evalItem);

				AddSettings(epitopeBinningViewModel, evalItem);

				// This sets the item's general Settings property, which is separate from the
				// epitope-binning-specific Settings that AddSettings fills.
				evalItem.Settings = ExportServiceSelectionSettingsHelper.GetSelectionSettings(epitopeBinningViewModel.DashboardSensorgramsViewModel.MarkerAssignmentViewModel);
				evalItem.EvaluationItemTypeSpecific.EpitopeBinning.CurveGroups = ExportServiceBinningSettingsHelper.GetBinConnectionGroups(epitopeBinningViewModel.Model);

				// The table helper catches its own exceptions and reports them in its result, so a
				// table failure does not stop curve data from being added.
				EvaluationExportResult exportResult = ExportServiceEpitopeBinningTable.AddTable(evalItem, epitopeBinningViewModel);
				exportResults.Add(exportResult);
				exportResult = ExportServiceEpitopeSensorgramCurve.AddCurveData(evalItem, epitopeBinningViewModel, curveGroupModels, isExcludeChartData);
				exportResults.Add(exportResult);
                // Merges both helper results under the item name into one result for the caller.
                return EvaluationExportResult.CombineResults(exportResults, itemName);
			}
			finally
			{
				epitopeBinningViewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
			}
		}

		/// <summary>
		/// Creates a new EpitopeBinningSettings, replacing any existing one, and fills it section
		/// by section. Either First lookup throws InvalidOperationException when the settings panel
		/// has no entry of that exact type.
		/// </summary>
		static void AddSettings(EpitopeBinningViewModel viewModel, EvaluationItem evalItem)
		{
			evalItem.EvaluationItemTypeSpecific.EpitopeBinning.Settings = new EpitopeBinningSettings();
			evalItem.EvaluationItemTypeSpecific.EpitopeBinning.Settings.DataGrouping = ExportServiceDataGroupingHelper.GetDataGrouping(viewModel.EpitopeBinningGroupingViewModel.GroupingMode);
			evalItem.EvaluationItemTypeSpecific.EpitopeBinning.Settings.ColorBy = viewModel.ColorByViewModel.SelectedColorByChoice.DisplayName;

			evalItem.EvaluationItemTypeSpecific.EpitopeBinning.Settings.BinningInjectionAssignment = new EpitopeBinningInjectionAssignment
			                                                                                         {
				                                                                                         UseFirstAntibodyInfoFrom = viewModel.EpitopeBinningInjectionsViewModel.SelectedPrimaryAntibody.ToString(),
				                                                                                         UseAntigenInfoFrom = viewModel.EpitopeBinningInjectionsViewModel.SelectedAntigen.ToString(),
				                                                                                         UseSecondAntibodyInfoFrom = viewModel.EpitopeBinningInjectionsViewModel.SelectedSecondaryAntibody.ToString()
			                                                                                         };

			// Hard cast, so any other alignments view model type throws.
			var alignmentsViewModel = (EpitopeBinningAlignmentsViewModel)viewModel.DashboardSensorgramsViewModel.SensorgramChartViewModel.AlignmentsViewModel;
			evalItem.EvaluationItemTypeSpecific.EpitopeBinning.Settings.Alignment = ExportServiceAlignmentHelper.GetEpitopeAlignment(alignmentsViewModel);

			evalItem.EvaluationItemTypeSpecific.EpitopeBinning.Settings.SensorgramSubtraction = ExportServiceSensorgramSubtractionHelper.GetSensorgramSubtraction(viewModel.Model.EpitopeBinningCurveSubtractionModel, viewModel.CurveSubtractionViewModel);

			// Compares exact runtime types, so a subclass of EpitopeBinningSettingsViewModel is
			// not matched.
			var binningSettingsViewModel = (EpitopeBinningSettingsViewModel) viewModel.EvalItemSettingsPanelViewModel.SettingItemViewModels.First(s=>s.GetType()==typeof(EpitopeBinningSettingsViewModel));
			evalItem.EvaluationItemTypeSpecific.EpitopeBinning.Settings.BinningSettings = ExportServiceBinningSettingsHelper.GetBinningSettings(binningSettingsViewModel);

			evalItem.EvaluationItemTypeSpecific.EpitopeBinning.Settings.AntibodyNames = new AntibodyNames();
			var antibodyNameSettings = (AntibodyNameSettingsViewModel) viewModel.EvalItemSettingsPanelViewModel.SettingItemViewModels.First(s => s.GetType() == typeof (AntibodyNameSettingsViewModel));
			evalItem.EvaluationItemTypeSpecific.EpitopeBinning.Settings.AntibodyNames.ShowAntibodyNumbersInsteadOfNames = antibodyNameSettings.UseShortNames;

			evalItem.EvaluationItemTypeSpecific.EpitopeBinning.Settings.SensorgramChart = new SensorgramChart {IsVisibleBoundaryLines = viewModel.DashboardSensorgramsViewModel.BoundaryLinesVisible()};
			evalItem.EvaluationItemTypeSpecific.EpitopeBinning.Settings.HeatMap = ExportServiceHeatMapAndBinChartSettingsHelper.GetHeatMapSettings(viewModel.Model.HeatMapModel);
			evalItem.EvaluationItemTypeSpecific.EpitopeBinning.Settings.BinChart = ExportServiceHeatMapAndBinChartSettingsHelper.GetBinChartSettings(viewModel.Model.BinChartModel, viewModel.Model.BinChartMetadataProvider);

		    // Passes the grouping model's groups in their own order, not the thumbnail order used
		    // for curve data.
		    AddCurveGroupSettings(evalItem, viewModel.Model.EpitopeBinningSensorgramModel, viewModel.Model.GroupingModel.CurveGroups);
		}

        /// <summary>
        /// Adds one CurveGroupSetting per group, in enumeration order, each holding that group's
        /// four boundary line positions encoded with DoubleBase64Factory. The interface is cast to
        /// the concrete sensorgram model, so another implementation throws.
        /// </summary>
        private static void AddCurveGroupSettings(EvaluationItem evalItem, EpitopeBinningBusinessSensorgram.IEpitopeBinningSensorgramModel epitopeBinningSensorgram, IEnumerable<CurveGroupModel> curveGroupModels)
        {
            var sensorgramModel = (EpitopeBinningBusinessSensorgram.EpitopeBinningSensorgramModel) epitopeBinningSensorgram;
            var curveGroupSettings = new List<CurveGroupSetting>();
            foreach (var curveGroup in curveGroupModels)
            {
                // Looks up the sensorgram group that matches the curve group's key.
                EpitopeBinningBusinessSensorgram.EpitopeBinningGroupModel epitopeBinningGroupModel = sensorgramModel.GetGroup(curveGroup.GroupKey);
                var boundaryLines = new BoundaryLines {HorizontalLowerPosition = DoubleBase64Factory.CreateDoubleBase64(epitopeBinningGroupModel.LowerScreenLimit),
                                                       HorizontalUpperPosition = DoubleBase64Factory.CreateDoubleBase64(epitopeBinningGroupModel.UpperScreenLimit),
                                                       VerticalLeftPosition = DoubleBase64Factory.CreateDoubleBase64(epitopeBinningGroupModel.LeftIntegrationPos),
                                                       VerticalRightPosition = DoubleBase64Factory.CreateDoubleBase64(epitopeBinningGroupModel.RightIntegrationPos)};
                var curveGroupSetting = new CurveGroupSetting {BoundaryLines = boundaryLines};
                curveGroupSettings.Add(curveGroupSetting);
            }
            // Replaces any earlier list, so only the groups from this call remain.
            evalItem.EvaluationItemTypeSpecific.EpitopeBinning.Settings.CurveGroupSettings = curveGroupSettings;
        }

        /// <summary>
        /// Builds a new list in key order by taking, for each key, the first group whose GroupKey
        /// equals it. For example, groups A, B, C with keys C, A give C, A and drop B. A key with
        /// no matching group throws InvalidOperationException, and a repeated key adds the same
        /// group twice.
        /// </summary>
        protected static List<CurveGroupModel> SortCurveGroups(List<CurveGroupModel> curveGroupModels, IEnumerable<string> groupKeysInSortOrder)
        {
            List<CurveGroupModel> sortedCurveGroupModels = new List<CurveGroupModel>();

            foreach (string groupKey in groupKeysInSortOrder)
            {
                sortedCurveGroupModels.Add(curveGroupModels.First(s => s.GroupKey.Equals(groupKey)));
            }

            return sortedCurveGroupModels;
        }
	}
}
