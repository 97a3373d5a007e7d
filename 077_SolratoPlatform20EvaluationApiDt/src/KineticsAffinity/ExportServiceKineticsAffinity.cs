/*
 * Builds the Kinetics/Affinity part of an evaluation export and rolls the view model back
 * afterwards. ExportEvaluation switches several model and view-model flags so that ignored, hidden
 * and differently accepted series are included. It then creates an EvaluationItem, adds it to the
 * evaluation data, and fills it with settings, result tables, series data, group data, kd and
 * on/off curves, and thumbnail settings. Each helper returns its own EvaluationExportResult, and
 * these are combined into one result. A finally block then restores the flags and the series
 * selection. The file also provides a static Format helper for parameter values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity;
using KineticsAffinitySettings = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity.KineticsAffinitySettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using EvaluationItemType = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems.EvaluationItemType;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using EvaluationData = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationData;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.KineticsAffinity
{
	internal class ExportServiceKineticsAffinity : ExportServiceEvaluationItemBase
	{
		internal static EvaluationExportResult ExportEvaluation(string itemName, KineticsAffinityViewModel kineticsAffinityViewModel,
			EvaluationData evaluationData, IConcentrationUnitProvider concentrationUnitProvider, bool isExcludeChartData)
		{
			// Assigned only at the end of the try block, so a thrown exception leaves it unused
			// and the exception propagates after the finally block has run.
			EvaluationExportResult result;

			KineticsAffinityModel model = kineticsAffinityViewModel.Model;

			// The original state and both series lists are captured before the try so the finally
			// block can restore them, even when the export returns early or throws.
			VisibleAcceptanceState originalVisibleAcceptanceState = kineticsAffinityViewModel.DashboardResultTableViewModel.VisibleAcceptanceState;

			//choose a state that will make hidden acceptance tokens visible for export at the end of the evaluation codecell.
			VisibleAcceptanceState toggledVisibleAcceptanceState = originalVisibleAcceptanceState == VisibleAcceptanceState.Accepted
				? VisibleAcceptanceState.Rejected : VisibleAcceptanceState.Accepted;

			// ToList makes snapshots, so changes the export makes to the live collections do not
			// alter what is restored.
			List<SeriesModel> originalSeriesList = model.SeriesModelProvider.VisibleAndHiddenSeriesModels.ToList();

			List<SeriesModel> originalSelectedSeries = model.SeriesSelection.SelectedSeriesModels.ToList();

			try
			{
				// On null data the finally block still runs, so the restore assignments are
				// applied even though nothing was changed.
				if (evaluationData == null)
				{
					return new EvaluationExportResult() { IsSuccess = false };
				}

				List<EvaluationExportResult> allResults = new List<EvaluationExportResult>();

				// include all series that are defined as ignore. These should not be visible but need to be exported.

				model.SeriesModelProvider.AlwaysIgnoreClassifications = true;

				// The toggled value always differs from the original, so the following assignment
				// of All never repeats the value the property already holds. For example, an
				// original All gives Accepted and then All, and an original Accepted gives
				// Rejected and then All.
				kineticsAffinityViewModel.DashboardResultTableViewModel.VisibleAcceptanceState = toggledVisibleAcceptanceState;
				kineticsAffinityViewModel.DashboardResultTableViewModel.VisibleAcceptanceState = VisibleAcceptanceState.All;
				
				// Read after the flags above are switched, so the pending-update state reflects
				// the export configuration and is recorded on the created item.
				var hasPendingResultUpdates = model.HasPendingResultUpdates;

				model.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;

				EvaluationItem evalItem = EvaluationItemFactory.CreateEvaluationItem(EvaluationItemType.KineticsAffinity, itemName, model.IsGxPPublishedProcedure, hasPendingResultUpdates);
				// The item is attached to the evaluation data before it is filled, so later
				// failures leave a partly filled item in evaluationData.
				evaluationData.AddEvalItem(evalItem);

				Dictionary<string, int> groupKeyToIndexMapAllSeries = new Dictionary<string, int>();

				// Numbers every series from 1 in result-table sort order, for example sorted keys
				// A, B, C map to A=1, B=2, C=3. It uses the same ordering as sortedSeries below.
				InitializeGroupKeyToIndexMapAllSeries(groupKeyToIndexMapAllSeries, kineticsAffinityViewModel);

				List<SeriesModel> sortedSeries = GetSortedSeries(kineticsAffinityViewModel).ToList();



				// AddSettings must run before SetThumbnailSettings, because it creates the
				// KineticsAffinity.Settings object that SetThumbnailSettings writes into.
				AddSettings(kineticsAffinityViewModel, evalItem, sortedSeries);

				// This is the item-level Settings property, separate from the type-specific
				// KineticsAffinity.Settings filled just above.
				evalItem.Settings = ExportServiceSelectionSettingsHelper.GetSelectionSettings(kineticsAffinityViewModel.DashboardSensorgramsViewModel.MarkerAssignmentViewModel);

				// The shared group-key numbering is passed in here and again to the group data
				// below, so tables and group data use the same numbers.
				EvaluationExportResult resultTable = ExportServiceKineticsAffinityResultTable.AddTables(kineticsAffinityViewModel, groupKeyToIndexMapAllSeries, sortedSeries, evalItem, concentrationUnitProvider);
				allResults.Add(resultTable);

				// series data
				var hiddenSeriesGroupKeys = sortedSeries.Except(GetVisibleSortedSeries(kineticsAffinityViewModel)).Select(s => s.GroupKey);

				// The guiding-curve flag comes from the model's thumbnail settings, not from the
				// dashboard chart setting exported in AddSettings.
				bool isIncludeGuidingCurves = model.ThumbnailSettings.ShowRmaxExpectedAndExtraCurves;

				AddSeriesData(kineticsAffinityViewModel, evalItem, allResults, sortedSeries, hiddenSeriesGroupKeys, isExcludeChartData, isIncludeGuidingCurves);

				// specific data
				AddSpecificGroupData(kineticsAffinityViewModel, sortedSeries, groupKeyToIndexMapAllSeries, isIncludeGuidingCurves, evalItem, allResults);

				// kd and on|off
				AddKdAndOnOffRateCurveData(kineticsAffinityViewModel, evalItem, allResults, isExcludeChartData);

				SetThumbnailSettings(evalItem, model);

				result = EvaluationExportResult.CombineResults(allResults, itemName);
			}
			finally
			{
				// Set back to false regardless of its value before the export.
				model.SeriesModelProvider.AlwaysIgnoreClassifications = false;

				// Same two-step pattern as above: the toggled value always differs from the
				// original, so the final assignment is a real change back.
				kineticsAffinityViewModel.DashboardResultTableViewModel.VisibleAcceptanceState = toggledVisibleAcceptanceState;
				kineticsAffinityViewModel.DashboardResultTableViewModel.VisibleAcceptanceState = originalVisibleAcceptanceState;

				model.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;

				// restore series selection
				foreach (SeriesModel series in originalSeriesList)
				{
					// Only series present before the export are touched. Each is reselected
					// exactly when it was in the original selection, and Contains is a linear
					// search for each series.
					model.SeriesSelection.SetSelection(series, originalSelectedSeries.Contains(series));
				}

				// Called once after all SetSelection calls rather than per series.
				model.SeriesSelection.UpdateAll();
			}

			return result;
		}

		/// <summary>
		/// Fills the type-specific settings one setting area at a time from the matching view
		/// models, starting with a fresh KineticsAffinitySettings that replaces any earlier one.
		/// </summary>
		private static void AddSettings(KineticsAffinityViewModel viewModel, EvaluationItem evalItem, IEnumerable<SeriesModel> sortedSeries)
		{
			List<SeriesModel> sortedSeriesList = sortedSeries.ToList();

			evalItem.EvaluationItemTypeSpecific.KineticsAffinity.Settings = new KineticsAffinitySettings();

			//inject assignment codecell settings
			evalItem.EvaluationItemTypeSpecific.KineticsAffinity.Settings.InjectionAssignment = ExportServiceInjectAssignmentHelper.GetInjectAssignmentSettings(viewModel.InjectionsViewModel);

			//Outlier codecell settings
			evalItem.EvaluationItemTypeSpecific.KineticsAffinity.Settings.QualityPrediction = ExportServicePredictionSettingsHelper.GetPredictionModeEnumData(viewModel.MachineLearningViewModel.MachineLearningSettingsViewModel);
			// Mode and model are read from the same machine-learning settings view model.
			evalItem.EvaluationItemTypeSpecific.KineticsAffinity.Settings.QualityPredictionModel = ExportServicePredictionSettingsHelper.GetBinderPredictionModelSettings(viewModel.MachineLearningViewModel.MachineLearningSettingsViewModel);

			//Colorby codecell settings

			evalItem.EvaluationItemTypeSpecific.KineticsAffinity.Settings.ColorBy = viewModel.ColorByViewModel.SelectedColorByChoice.DisplayName;
			

			//remove ranges codecell settings
			evalItem.EvaluationItemTypeSpecific.KineticsAffinity.Settings.RemoveRange = ExportServiceRemoveRangeSettingsHelper.GetRemoveRangeSettings(viewModel.DashboardSensorgramsViewModel.SampleChartRanges);	

			// Data Grouping codecell settings
			var groupingMode = viewModel.KineticsAffinityGroupingViewModel.GroupingMode;
			// Grouping mode is converted to the exported enum data by the helper.
			evalItem.EvaluationItemTypeSpecific.KineticsAffinity.Settings.DataGrouping = ExportServiceDataGroupingHelper.GetDataGrouping(groupingMode);
			
			// Select Series codecell settings
			evalItem.EvaluationItemTypeSpecific.KineticsAffinity.Settings.ShowRejectedSeries = viewModel.AcceptanceStateSettingsViewModel.ShowRejected;

			// Show affinity range for all series settings
			evalItem.EvaluationItemTypeSpecific.KineticsAffinity.Settings.ShowAffinityRangeForAllSeries = viewModel.Model.AffinityRangeAllSeriesSettingsModel.IsAffinityRangeVisible;

			// Curve Group codecell settings
			evalItem.EvaluationItemTypeSpecific.KineticsAffinity.Settings.CurveGroupSettings = ExportServiceKineticsAffinitySeries.AddCurveGroupSettings(sortedSeriesList, evalItem);

			// Affinity Guides codecell settings
			evalItem.EvaluationItemTypeSpecific.KineticsAffinity.Settings.AffinityGuides = new AffinityGuides()
			{
				ShowGuidingCurves = viewModel.DashboardSensorgramsViewModel.ShowRmaxExpectedAndExtraCurves,
				ShowLinesForKdInCharts = viewModel.DashboardSensorgramsViewModel.ShowSteadyStateAffinityLine,
				ExtrapolateCurvesInCharts = viewModel.DashboardSensorgramsViewModel.ExtrapolateAffinityCurves,
				ShowLinesForKdInThumbnails = viewModel.DashboardThumbnailsViewModel.KineticsThumbnailsViewModel.ShowSteadyStateAffinityLine,
				ExtrapolateCurvesInThumbnails = viewModel.DashboardThumbnailsViewModel.KineticsThumbnailsViewModel.ExtrapolateAffinityCurves
			};

			// AdjustRMaxForLigandDecay codecell settings
			var isAdjustForLigandDecay = viewModel.FitModelsViewModel.AdjustmentForControlAdjustmentsActive;
			// The flag is always exported, but the detailed settings below are set only when the
			// adjustment is active. Otherwise they keep the default from the new
			// KineticsAffinitySettings.
			evalItem.EvaluationItemTypeSpecific.KineticsAffinity.Settings.IsRmaxForLigandDecayAdjustmentApplied = isAdjustForLigandDecay;

			if (isAdjustForLigandDecay)
			{
				evalItem.EvaluationItemTypeSpecific.KineticsAffinity.Settings.AdjustRMaxForLigandDecaySettings =
				ExportServiceAdjustmentsHelper.GetAdjustRMaxForLigandDecaySettings(viewModel.Model.RmaxModel.AdjustmentForControlModel.TableModel);
			}

			
		}

		/// <summary>
		/// Thin wrapper that runs the series export and records its result in the shared list.
		/// </summary>
		private static void AddSeriesData(KineticsAffinityViewModel kineticsAffinityViewModel, EvaluationItem evalItem,
			ICollection<EvaluationExportResult> allResults, IEnumerable<SeriesModel> sortedSeries,
			IEnumerable<string> hiddenSeriesGroupKeys, bool isExcludeChartData, bool isIncludeGuidingCurves)
		{
			EvaluationExportResult seriesResult = ExportServiceKineticsAffinitySeries.AddSeriesData(kineticsAffinityViewModel, sortedSeries, hiddenSeriesGroupKeys, evalItem, isExcludeChartData, isIncludeGuidingCurves);
			
			allResults.Add(seriesResult);
		}

		/// <summary>
		/// Thin wrapper that records the specific group export result in the shared list.
		/// </summary>
		private static void AddSpecificGroupData(KineticsAffinityViewModel kineticsAffinityViewModel, List<SeriesModel> sortedSeries,
			Dictionary<string, int> groupKeyToNumberMapForAllSeries, bool isIncludeGuidingCurves, EvaluationItem evalItem, ICollection<EvaluationExportResult> allResults)
		{
			EvaluationExportResult specificGroupResult = ExportServiceKineticsAffinitySeries.AddSpecificGroupData(kineticsAffinityViewModel, sortedSeries, groupKeyToNumberMapForAllSeries, isIncludeGuidingCurves, evalItem);
			allResults.Add(specificGroupResult);
		}

		/// <summary>
		/// On/off-rate data is exported and added before kd plot data, so the results appear in
		/// that order.
		/// </summary>
		private static void AddKdAndOnOffRateCurveData(KineticsAffinityViewModel kineticsAffinityViewModel, EvaluationItem evalItem, ICollection<EvaluationExportResult> allResults, bool isExcludeChartData)
		{
			EvaluationExportResult onOffResult = ExportServiceKineticsAffinityKdAndOnOffRateCurve.AddOnOffRateCurveData(kineticsAffinityViewModel, evalItem, isExcludeChartData);
			allResults.Add(onOffResult);

			EvaluationExportResult kdResult = ExportServiceKineticsAffinityKdAndOnOffRateCurve.AddKdPlotCurveData(kineticsAffinityViewModel, evalItem, isExcludeChartData);
			allResults.Add(kdResult);
		}

		private static void SetThumbnailSettings(EvaluationItem evalItem, KineticsAffinityModel kineticsAffinityModel)
		{
			
			// Both thumbnail values are converted to exported enum data. Size is matched by enum
			// name, while mode goes through MapToThumbnailMode.
			evalItem.EvaluationItemTypeSpecific.KineticsAffinity.Settings.ThumbnailSettings = new ThumbnailSettings()
			{
				ThumbnailMode = EnumDataConverter.ToEnumData<ThumbnailMode>(MapToThumbnailMode(kineticsAffinityModel.ThumbnailSettings.ThumbnailType)),
				ThumbnailSize = EnumDataConverter.ToEnumData<ThumbnailSize>(kineticsAffinityModel.ThumbnailSettings.ThumbnailSize.MapByName<ThumbnailSize>())
			};
		}
		
		/// <summary>
		/// Kinetics maps to Sensorgrams and Affinity to Plots. Any other value throws, which aborts
		/// the whole export after its state is restored.
		/// </summary>
		private static ThumbnailMode MapToThumbnailMode(ThumbnailType thumbnailType)
		{
			switch (thumbnailType)
			{
				case ThumbnailType.Kinetics:
					return ThumbnailMode.Sensorgrams;
				case ThumbnailType.Affinity:
					return ThumbnailMode.Plots;
				default:
					throw new ArgumentOutOfRangeException("thumbnailType", thumbnailType, null);
			}
		}

		private static List<string> GetGroupKeysFromVisibleThumbnailsInSortOrder(KineticsAffinityViewModel kineticsAffinityViewModel)
		{
			// Cast throws InvalidCastException if any thumbnail group is not a
			// CurveGroupViewModel.
			List<string> result = kineticsAffinityViewModel.DashboardThumbnailsViewModel.ThumbnailListViewModel.Groups.Cast<CurveGroupViewModel>().Select(g => g.Group.GroupKey).ToList();

			return result;
		}

		/// <summary>
		/// Returns the visible series in thumbnail display order, one per thumbnail group.
		/// </summary>
		private static IEnumerable<SeriesModel> GetVisibleSortedSeries(KineticsAffinityViewModel kineticsAffinityViewModel)
		{
			List<string> sortedKey = GetGroupKeysFromVisibleThumbnailsInSortOrder(kineticsAffinityViewModel);
			IReadOnlyList<SeriesModel> visibleSeriesModels = kineticsAffinityViewModel.Model.VisibleSeriesModelsIgnoreClassifications;

			List<SeriesModel> visibleSortedSeries = new List<SeriesModel>();

			foreach (string groupKey in sortedKey)
			{
				// First throws InvalidOperationException when no visible series has the key. If
				// several share a key, only the first is taken.
				visibleSortedSeries.Add(visibleSeriesModels.First(s => s.GroupKey.Equals(groupKey)));
			}

			return visibleSortedSeries;
		}

		private static IEnumerable<SeriesModel> GetSortedSeries(KineticsAffinityViewModel kineticsAffinityViewModel)
		{

			// OrderBy is a stable sort, so series the column sorters rank equal keep their
			// original order.
			List<SeriesModel> items = kineticsAffinityViewModel.Model.VisibleAndHiddenSeriesModels
					  .OrderBy(s => s, kineticsAffinityViewModel.DashboardResultTableViewModel.ResultTableViewModel.TableColumnSorters)
					  .ToList();

			return items;

		}

		/// <summary>
		/// Leaves the map untouched when it is null. Otherwise it clears the map, so it can be
		/// refilled. Duplicate group keys make Add throw ArgumentException.
		/// </summary>
		private static void InitializeGroupKeyToIndexMapAllSeries(Dictionary<string, int> groupKeyToNumberMap,
			KineticsAffinityViewModel viewModel)
		{
			if (groupKeyToNumberMap == null)
				return;

			groupKeyToNumberMap.Clear();

			int i = 1;

			foreach (string groupKey in GetSortedSeries(viewModel).Select(s => s.GroupKey))
			{
				groupKeyToNumberMap.Add(groupKey, i);
				i++;
			}
		}

		/// <summary>
		/// Formats double value according to the parameter format
		/// </summary>
		/// <param name="value">value to format</param>
		/// <param name="format">precision format of kd</param>
		/// <returns>Formatted value</returns>
		public static string Format(double value, ParameterFormat format)
		{
			// Time and Response share the one-decimal format. Any format not listed falls back to
			// scientific notation with three significant digits.
			switch (format)
			{
				case ParameterFormat.Time:
				case ParameterFormat.Response:
					return Formatter.WithOneDecimal(value);

				case ParameterFormat.User:
					// The cast to float keeps only about seven significant digits before
					// formatting, so 0.1234567891 is formatted from roughly 0.1234568.
					return Formatter.WithNoRounding((float)value);

				default:
					return Formatter.WithThreeSignificantDigitsScientific(value);
			}
		}
	}
}
