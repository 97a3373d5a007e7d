/*
 * Writes one plot evaluation item into a spreadsheet workbook. It adds a worksheet, optionally the
 * grouping line and thumbnail images, then always the plot's point table, optionally the
 * adjustments, then the curve-analysis tables and the machine-learning settings. Every writer
 * places cells at the shared current row and column anchor and then advances it with
 * AddCurrentAnchorIndex, so the call order in ExportEvaluation fixes the sheet layout, and each
 * writer must move the anchor past everything it wrote. Point-table columns come from the curve
 * point sources that the export settings select. Its rows come from the curves of the selected
 * groups, ordered by the on-screen table's sorters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport
{
	/// <summary>
	/// EvaluationExportServicePlot
	/// </summary>
	internal partial class EvaluationExportServicePlot : EvaluationExportServiceEvaluationItemBase, IEvaluationExportServicePlotAdjustmentsCallback
	{
		/// <summary>
		/// Scientific notation with two decimals, so 12345 shows as 1.23E+04. It is used for every
		/// computed number in the EC50 and PLA tables.
		/// </summary>
		private const string DigitsFormat = "0.00E+00";

		/// <summary>
		/// The image creator is only handed to the base class, whose thumbnail code uses it.
		/// </summary>
		public EvaluationExportServicePlot(
			IEvaluationExportImageCreator evaluationExportImageCreator)
			: base(evaluationExportImageCreator)
		{
		}

		/// <summary>
		/// Export
		/// </summary>
		/// <param name="itemName">itemName</param>
		/// <param name="exportGxPMode">exportGxPMode</param>
		/// <param name="exportSettings">exportSettings</param>
		/// <param name="viewModel">viewModel</param>
		/// <param name="workbook">workbook</param>
		public void ExportEvaluation(string itemName,
			EvaluationExportGxPMode exportGxPMode,
			EvaluationExportPlotModel exportSettings,
			PlotViewModel viewModel,
			SpreadsheetWorkbook workbook)
		{
			// Captured before the try so that the finally block can reach the same model even if a
			// later step throws.
			var xmlModel = viewModel.Model;
			try
			{
				// The flag stays on for the whole export. The finally block sets it to false, not
				// back to whatever it was before.
				xmlModel.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;
				var worksheet = AddWorksheet(itemName, viewModel.Model.IsGxPPublishedProcedure, exportGxPMode, workbook);

				// Grouping text and thumbnails are written only together. Both advance the anchor,
				// so the point table below starts after them.
				if (exportSettings.ImagesIncluded)
				{
					AddGroupingInformation(viewModel, worksheet);
					CreateThumbnailImagesOverrideIsExcludedDataShown(worksheet, exportSettings, viewModel);
				}

				// The point table is written whatever ImagesIncluded is, so every export has it.
				AddPlotTableToWorksheet(worksheet, exportSettings, viewModel);

				if (exportSettings.IncludeAdjustments)
				{
					// The helper is given this instance through the callback interface this class
					// implements.
					var adjustments = new EvaluationExportServicePlotAdjustments(this);
					adjustments.AddAdjustments(viewModel, worksheet);
				}

				// Curve analysis and then machine learning always follow the table and the
				// optional adjustments, in this order.
				AddCurveAnalysis(viewModel, worksheet);

				AddMachineLearning(viewModel, worksheet);
			}
			finally
			{
				xmlModel.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
			}
		}

		private void AddGroupingInformation(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
		{
			// One row holds the label, the grouping mode text and, only in ByChoice mode, the
			// chosen grouping keys in a third cell.
			worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, "Data grouping");
			worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, viewModel.PlotGroupingViewModel.GroupingModeDisplayString);
			if (viewModel.PlotGroupingViewModel.GroupingMode == PlotCurveGroupingMode.ByChoice)
			{
				worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 2, viewModel.PlotGroupingViewModel.GroupingChoicesDisplayString);
			}
			// Moves down two rows, which leaves one blank row before the next block.
			AddCurrentAnchorIndex(2, 0);
		}

		/// <summary>
		/// AddCurveAnalysis
		/// </summary>
		/// <param name="viewModel">viewModel</param>
		/// <param name="worksheet">worksheet</param>
		private void AddCurveAnalysis(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
		{
			// PLA and EC50 each write a label row, a settings table and a result table. Any other
			// mode writes only the row "Curve analysis" with the value "No".
			switch (viewModel.CurveAnalysisSettingsViewModel.SelectedCurveAnalysisMode)
			{
				case CurveAnalysisMode.Pla:
					{
						AddRow(worksheet, "Curve analysis", "PLA");
						AddPlaSettingTable(viewModel, worksheet);
						AddPlaResultTable(viewModel, worksheet);
						break;
					}
				case CurveAnalysisMode.Ec50:
					{
						AddRow(worksheet, "Curve analysis", "EC50");
						AddEc50SettingTable(viewModel, worksheet);
						AddEc50ResultTable(viewModel, worksheet);
						break;
					}
				default:
					{
						AddRow(worksheet, "Curve analysis", ToYesNo(false));
						break;
					}
			}
		}

		private void AddMachineLearning(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
		{
			// When the feature is unavailable nothing is written, not even the blank separator
			// row.
			if (!viewModel.Model.PlotFeatureAvailability.IsMachineLearningPredictionFeatureAvailable)
			{
				return;
			}

			// Blank separator row between the preceding block and the prediction settings.
			AddRow();
			MachineLearningSettingsModel machineLearningSettingsModel = viewModel.Model.MachineLearningModel.MachineLearningSettingsModel;
			AddRow(worksheet, "Binder prediction", machineLearningSettingsModel.UseMachineLearning ? "Active" : "None");
			// When prediction is off, the model name cell gets an empty string rather than a stale
			// name.
			AddRow(worksheet, "Prediction model", machineLearningSettingsModel.UseMachineLearning ? machineLearningSettingsModel.PredictionModelName : string.Empty);

			// The label is written without advancing the anchor, so the value cells below land on
			// the same row.
			worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, "Model version", true);
			if (machineLearningSettingsModel.UseMachineLearning)
			{
				// Excel and Spotfire always interprets values enclosed in as double quotes as text, avoid excel and spotfire errors by putting "Latest" in Cell
				if (machineLearningSettingsModel.IsLatestModelVersionSelected)
				{
					worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, "Latest");
				}
				else if (machineLearningSettingsModel.ModelVersion > 0)
				{
					// A version of zero or less writes no value and leaves the cell beside the
					// label empty.
					worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, machineLearningSettingsModel.ModelVersion);
				}
			}
			// Moves past the "Model version" row, which no earlier call advanced over.
			AddRow();
		}

		/// <summary>
		/// method to convert infinite and NaN values to null
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static double? ConvertInfinityAndNaNToNull(double value)
		{
			// Non-finite fit results are passed on as null instead of as a number. For example,
			// double.PositiveInfinity and double.NaN give null, while 2.5 stays 2.5.
			return double.IsInfinity(value) || double.IsNaN(value) ? (double?)null : value;
		}

		/// <summary>
		/// AddEc50ResultTable
		/// </summary>
		/// <param name="viewModel">viewModel</param>
		/// <param name="worksheet">worksheet</param>
		private void AddEc50ResultTable(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
		{
			// Builds one row per EC50 result pair. The header columns and the row cells are
			// assembled under the same two conditions and in the same order, so each row has
			// exactly as many cells as the table has columns.
			Ec50Model ec50Model = viewModel.Model.CurveAnalysisSettingsModel.Ec50Model;
			SpreadsheetDataTable table = new SpreadsheetDataTable();

			var columns = new List<SpreadsheetDataColumn>
							  {
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Group"),
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Control"),
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Sample"),
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Relative potency", DigitsFormat)
							  };
			// The confidence pair is added to the header only when the model reports detailed
			// confidence intervals. The cell block below tests the same flag.
			if (ec50Model.AnyDetailedConfidenceInterval)
			{
				columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "95% confidence low", DigitsFormat));
				columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "95% confidence high", DigitsFormat));
			}
			if (ec50Model.AnyDetailedFitMessage)
			{
				columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Fit message"));
			}
			table.AddColumns(columns);

			// The results are copied into a list typed as ICurveAnalysisPointSource so that
			// ResultTable.Sort can arrange them. Sort's return value is not used, and the rows
			// follow the list as it stands afterwards.
			var sortedCurveAnalysisAllResults = ec50Model.AllResults.Cast<ICurveAnalysisPointSource>().ToList();

			ec50Model.ResultTable.Sort(sortedCurveAnalysisAllResults);

			// Casts back to Ec50ResultModel. Any element of another type would throw
			// InvalidCastException here.
			foreach (Ec50ResultModel resultModel in sortedCurveAnalysisAllResults.Cast<Ec50ResultModel>())
			{
				// The row view model supplies the display texts (group, control, sample, fit
				// message). The numbers are read from its underlying Model.
				var viewModelForResultModel = new Ec50ResultsTableRowViewModel(resultModel);
				var cells = new List<object>
								{
									viewModelForResultModel.GroupName,
									viewModelForResultModel.Control,
									viewModelForResultModel.Sample,
									ConvertInfinityAndNaNToNull(viewModelForResultModel.Model.RelativePotency)
								};
				if (ec50Model.AnyDetailedConfidenceInterval)
				{
					cells.Add(ConvertInfinityAndNaNToNull(viewModelForResultModel.Model.LowerConfidenceInterval));
					cells.Add(ConvertInfinityAndNaNToNull(viewModelForResultModel.Model.UpperConfidenceInterval));
				}
				if (ec50Model.AnyDetailedFitMessage)
				{
					cells.Add(viewModelForResultModel.FitMessage);
				}
				table.AddRow(cells.ToArray());
			}
			// The table is placed at the current anchor.
			worksheet.AppendTable(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, table);

			// Moves past one header row plus the data rows, and AddRow adds a blank row. With 3
			// results the anchor moves 4 rows and then 1 more.
			AddCurrentAnchorIndex(1 + table.Rows.Count, 0);
			AddRow();
		}

		/// <summary>
		/// AddEc50SettingTable
		/// </summary>
		/// <param name="viewModel">viewModel</param>
		/// <param name="worksheet">worksheet</param>
		private void AddEc50SettingTable(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
		{
			// Writes one row per unique EC50 curve. Header texts come from
			// Ec50SettingsTableRowViewModel's header members.
			var ec50Model = viewModel.Model.CurveAnalysisSettingsModel.Ec50Model;
			SpreadsheetDataTable table = new SpreadsheetDataTable();

			var columns = new List<SpreadsheetDataColumn>
							  {
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, Ec50SettingsTableRowViewModel.GroupHeader),
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, Ec50SettingsTableRowViewModel.CurveHeader),
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, Ec50SettingsTableRowViewModel.Ec50Header, DigitsFormat),
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, Ec50SettingsTableRowViewModel.UpperAsymptoteHeader, DigitsFormat),
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, Ec50SettingsTableRowViewModel.LowerAsymptoteHeader, DigitsFormat),
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, Ec50SettingsTableRowViewModel.HillCoefficientHeader, DigitsFormat),
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, Ec50SettingsTableRowViewModel.Chi2Header, DigitsFormat),
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, Ec50SettingsTableRowViewModel.FunctionHeader)
							  };
			if (ec50Model.AnyDetailedFitMessage)
			{
				columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, Ec50SettingsTableRowViewModel.FitMessageHeader));
			}
			table.AddColumns(columns);

			// Flattens every group's unique curves into one list, so curves from all groups share
			// a single table and a single sort.
			var sortedCurves = ec50Model.Groups.SelectMany(g => g.AllUniqueCurveModels).Cast<ICurveAnalysisPointSource>().ToList();

			ec50Model.SettingsTable.Sort(sortedCurves);

			foreach (Ec50CurveModel ec50CurveModel in sortedCurves.Cast<Ec50CurveModel>())
			{
				// Cells match columns by position: InflectionPoint goes under the EC50 header, Rhi
				// and Rlo under the upper and lower asymptote, A2 under the Hill coefficient, Chi2
				// under Chi2, and ModelUsed under the function header. Reordering one list without
				// the other misplaces values.
				var cells = new List<object>
								{
									ec50CurveModel.GroupName,
									ec50CurveModel.Name,
									ConvertInfinityAndNaNToNull(ec50CurveModel.InflectionPoint),
									ConvertInfinityAndNaNToNull(ec50CurveModel.Rhi),
									ConvertInfinityAndNaNToNull(ec50CurveModel.Rlo),
									ConvertInfinityAndNaNToNull(ec50CurveModel.A2),
									ConvertInfinityAndNaNToNull(ec50CurveModel.Chi2),
									ec50CurveModel.ModelUsed
								};
				if (ec50Model.AnyDetailedFitMessage)
				{
					cells.Add(ec50CurveModel.FitMessage);
				}
				table.AddRow(cells.ToArray());
			}
			// Same placement and anchor advance as the EC50 result table: one header row plus the
			// data rows, then a blank row.
			worksheet.AppendTable(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, table);

			AddCurrentAnchorIndex(1 + table.Rows.Count, 0);
			AddRow();
		}

		/// <summary>
		/// AddPlaResultTable
		/// </summary>
		/// <param name="viewModel">viewModel</param>
		/// <param name="worksheet">worksheet</param>
		private void AddPlaResultTable(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
		{
			// Writes one row per PLA result. The optional confidence pair sits right after
			// relative potency and the optional fit message comes last, both in the header and in
			// the cells.
			PlaModel plaModel = viewModel.Model.CurveAnalysisSettingsModel.PlaModel;
			SpreadsheetDataTable table = new SpreadsheetDataTable();

			var columns = new List<SpreadsheetDataColumn>();
			columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Group"));
			columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Control"));
			columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Sample"));
			columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Relative potency", DigitsFormat));
			if (plaModel.AnyDetailedConfidenceInterval)
			{
				columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "95% confidence low", DigitsFormat));
				columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "95% confidence high", DigitsFormat));
			}
			// The slope and R² columns are always present, so every row carries all seven values
			// whatever the optional flags are.
			columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Common slope", DigitsFormat));
			columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Common R²", DigitsFormat));
			columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Control slope", DigitsFormat));
			columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Sample slope", DigitsFormat));
			columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Control R²", DigitsFormat));
			columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Sample R²", DigitsFormat));
			columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Slope ratio S/C", DigitsFormat));
			if (plaModel.AnyDetailedFitMessage)
			{
				columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Fit message"));
			}
			table.AddColumns(columns);

			// As in the EC50 result table, the order comes from ResultTable.Sort acting on this
			// list.
			var sortedCurveAnalysisAllResults = plaModel.AllResults.Cast<ICurveAnalysisPointSource>().ToList();

			plaModel.ResultTable.Sort(sortedCurveAnalysisAllResults);

			foreach (PlaResultModel resultModel in sortedCurveAnalysisAllResults.Cast<PlaResultModel>())
			{
				// The row view model gives the group, control, sample and fit message texts. All
				// numbers come from its Model and pass through ConvertInfinityAndNaNToNull.
				var viewModelForResultModel = new PlaResultsTableRowViewModel(resultModel);
				var cells = new List<object>();
				cells.Add(viewModelForResultModel.GroupName);
				cells.Add(viewModelForResultModel.Control);
				cells.Add(viewModelForResultModel.Sample);
				// Must stay in step with the header list above: one cell for each column added,
				// under the same conditions.
				cells.Add(ConvertInfinityAndNaNToNull(viewModelForResultModel.Model.RelativePotency));
				if (plaModel.AnyDetailedConfidenceInterval)
				{
					cells.Add(ConvertInfinityAndNaNToNull(viewModelForResultModel.Model.LowerConfidenceInterval));
					cells.Add(ConvertInfinityAndNaNToNull(viewModelForResultModel.Model.UpperConfidenceInterval));
				}
				cells.Add(ConvertInfinityAndNaNToNull(viewModelForResultModel.Model.CommonSlope));
				cells.Add(ConvertInfinityAndNaNToNull(viewModelForResultModel.Model.CommonR2));
				cells.Add(ConvertInfinityAndNaNToNull(viewModelForResultModel.Model.ControlSlope));
				cells.Add(ConvertInfinityAndNaNToNull(viewModelForResultModel.Model.SampleSlope));
				cells.Add(ConvertInfinityAndNaNToNull(viewModelForResultModel.Model.ControlR2));
				cells.Add(ConvertInfinityAndNaNToNull(viewModelForResultModel.Model.SampleR2));
				cells.Add(ConvertInfinityAndNaNToNull(viewModelForResultModel.Model.SlopeRatio));
				if (plaModel.AnyDetailedFitMessage)
				{
					cells.Add(viewModelForResultModel.FitMessage);
				}
				table.AddRow(cells.ToArray());
			}
			// The anchor moves past one header row plus the data rows, then a blank row is added.
			worksheet.AppendTable(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, table);

			AddCurrentAnchorIndex(1 + table.Rows.Count, 0);
			AddRow();
		}

		/// <summary>
		/// AddPlaSettingTable
		/// </summary>
		/// <param name="viewModel">viewModel</param>
		/// <param name="worksheet">worksheet</param>
		private void AddPlaSettingTable(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
		{
			// Writes one row per PLA group with its limits. These columns use a one-decimal format
			// ("0.0"), so 12.345 shows as 12.3.
			var plaModel = viewModel.Model.CurveAnalysisSettingsModel.PlaModel;
			var table = new SpreadsheetDataTable();

			var columns = new List<SpreadsheetDataColumn>
							  {
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Group"),
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Low", "0.0"),
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "High", "0.0"),
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Low (%)", "0.0"),
								  new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "High (%)", "0.0")
							  };
			if (plaModel.AnyDetailedFitMessage)
			{
				columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Fit message"));
			}
			table.AddColumns(columns);

			// The groups themselves are the sorted items here, not curves or results.
			var sortedGroups = plaModel.Groups.Cast<ICurveAnalysisPointSource>().ToList();

			plaModel.SettingsTable.Sort(sortedGroups);

			foreach (PlaSettingsModel plaSettingsModel in sortedGroups.Cast<PlaSettingsModel>())
			{
				var viewModelForPlaSettingsModel = new PlaSettingsTableRowViewModel(plaSettingsModel);
				// The absolute limits go under Low and High, and the relative limits under Low (%)
				// and High (%). The values are written as read from the model.
				var cells = new List<object>
								{
									viewModelForPlaSettingsModel.GroupName,
									viewModelForPlaSettingsModel.Model.AbsoluteLowerLimit,
									viewModelForPlaSettingsModel.Model.AbsoluteUpperLimit,
									viewModelForPlaSettingsModel.Model.LowerLimit,
									viewModelForPlaSettingsModel.Model.UpperLimit
								};
				if (plaModel.AnyDetailedFitMessage)
				{
					cells.Add(viewModelForPlaSettingsModel.Model.FitMessage);
				}
				table.AddRow(cells.ToArray());
			}
			// The anchor moves past one header row plus the data rows, then a blank row is added.
			worksheet.AppendTable(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, table);

			AddCurrentAnchorIndex(1 + table.Rows.Count, 0);
			AddRow();
		}

		/// <summary>
		/// Shows or hides excluded data for the thumbnails according to the export settings, then
		/// restores the user's setting.
		/// </summary>
		private void CreateThumbnailImagesOverrideIsExcludedDataShown(SpreadsheetWorksheet worksheet,
			EvaluationExportEvaluationItemBaseModel exportSettings, PlotViewModel viewModel)
		{
			// Saved before the try so that the finally block can restore it even when image
			// creation throws.
			var saveIsExcludedDataShown = viewModel.Model.IsExcludedDataShown;
			try
			{
				viewModel.Model.IsExcludedDataShown = exportSettings.IncludeExcludedData;
				// The legend should always be included
				var exports = exportSettings.SelectedGroupKeys.Concat(new List<string> { "Legend_for_export_key" });
				// The fixed legend key is passed after the selected group keys in the same
				// sequence.
				CreateThumbnailImages(viewModel, exportSettings.ImageSize, exportSettings.IncludeExcludedData, exportSettings.ImagePosition, exportSettings.ImagesPerRow, exports, worksheet);
			}
			finally
			{
				viewModel.Model.IsExcludedDataShown = saveIsExcludedDataShown;
			}
		}

		private void AddPlotTableToWorksheet(SpreadsheetWorksheet worksheet, EvaluationExportPlotModel exportSettings, PlotViewModel viewModel)
		{
			var table = new SpreadsheetDataTable();

			// The display names combine the concentration unit of the exported curves with the
			// assigned adjustment response type, and they supply the column headings.
			var adjResponseType = viewModel.Model.ReportPointAdjustmentModel.AssignedAdjustmentResponseType;
			var displayNames = new PlotCurvePointSourceDisplayNames(CurvesToExport(exportSettings, viewModel).ConcentrationUnitFor(), adjResponseType);
			// Materialized once because the same list drives both the header columns and the cell
			// order of every row, which keeps the two aligned.
			List<ICurvePointSource> curvePointSources = GetCurvePointSources(exportSettings, viewModel).ToList();

			IEnumerable<SpreadsheetDataColumn> columns = CreateSpreadsheetColumns(curvePointSources, displayNames);
			table.AddColumns(columns);

			IEnumerable<object[]> rows = GetRows(exportSettings, viewModel, curvePointSources);
			table.AddRows(rows);

			AddTableToWorksheet(worksheet, table);
			// Advances three rows beyond the data rows. With 10 curves exported the anchor moves
			// 13 rows.
			AddCurrentAnchorIndex(3 + table.Rows.Count, 0);
		}

		private static IEnumerable<ICurvePointSource> GetCurvePointSources(EvaluationExportPlotModel exportSettings, PlotViewModel viewModel)
		{
			var tableModel = viewModel.Model.TableModel;
			IEnumerable<ICurvePointSource> curvePointSources = null;
			// CurrentlyDisplayed takes the source behind each visible column. All asks each
			// source-root group for its columns.
			if (exportSettings.TableColumnOption == ExportTableColumnOption.CurrentlyDisplayed)
			{
				curvePointSources = tableModel.CurrentColumns.Select(c => c.Source).AsEnumerable();
			}
			else if (exportSettings.TableColumnOption == ExportTableColumnOption.All)
			{
				IEnumerable<CurvePointSourceColumnGroup> sourceRoots = viewModel.DashboardTableViewModel.PlotTableViewModel.SourceRoots.Cast<CurvePointSourceColumnGroup>();
				var addedChoices = new List<CurvePointSourceTableColumnViewModel>();
				// Cast yields null for null roots, and those are skipped. Each group gets the
				// columns already collected when it creates its own.
				foreach (CurvePointSourceColumnGroup choiceNode in sourceRoots)
				{
					if (choiceNode != null)
					{
						addedChoices.AddRange(choiceNode.CreateColumnsToAdd(addedChoices).ToList());
					}
				}
				curvePointSources = addedChoices.ToList().Select(cc => cc.PointSource).ToList();
			}
			// Any other option value returns null, and the ToList call in AddPlotTableToWorksheet
			// then throws ArgumentNullException.
			return curvePointSources;
		}

		private static IEnumerable<SpreadsheetDataColumn> CreateSpreadsheetColumns(IEnumerable<ICurvePointSource> curvePointSources, ICurvePointSourceDisplayNames displayNames)
		{
			return curvePointSources.Select(pointSource => CreateColumn(pointSource, displayNames)).ToArray();
		}

		private static SpreadsheetDataColumn CreateColumn(ICurvePointSource curvePointSource, ICurvePointSourceDisplayNames displayNames)
		{
			// A custom format string takes precedence. The built-in format is used only when the
			// custom format is null.
			var columnSettings = ColumnSettingsConverter.ToDataColumnSettings(curvePointSource.ValueFormatType);
			// Each column carries two heading levels, both resolved from the same display-name
			// provider.
			var majorColumnHeading = displayNames.FindMajorColumnHeading(curvePointSource);
			var minorColumnHeading = displayNames.FindMinorColumnHeading(curvePointSource);
			if (columnSettings.CustomFormat == null)
			{
				return new SpreadsheetDataColumn(columnSettings.DataType, majorColumnHeading, minorColumnHeading, columnSettings.BuiltInFormat);
			}
			return new SpreadsheetDataColumn(columnSettings.DataType, majorColumnHeading, minorColumnHeading, columnSettings.CustomFormat);
		}

		private static IEnumerable<object[]> GetRows(EvaluationExportPlotModel exportSettings, PlotViewModel viewModel, List<ICurvePointSource> curvePointSources)
		{
			var rows = new List<object[]>();
			// Curves are visited in the on-screen sort order. Excluded curves are dropped unless
			// the settings include excluded data.
			foreach (ICurveModel curve in SortCurves(CurvesToExport(exportSettings, viewModel), viewModel))
			{
				if (!exportSettings.IncludeExcludedData && curve.Markers.Excluded)
				{
					continue;
				}
				var row = new List<object>();
				foreach (ICurvePointSource curvePointSource in curvePointSources)
				{
					try
					{
						object columnValue = curvePointSource.ValueFor(curve);
						// Inject-variable values are converted first. The IComparable cast throws
						// for any other non-null type, and that throw is caught below.
						if (curvePointSource is InjectVariableSource)
						{
							columnValue = InjectColumnValueConverter.ConvertToColumnValue((IComparable)columnValue);
						}
						row.Add(columnValue);
					}
					catch (Exception)
					{
						row.Add(SpreadsheetError.Value);
					}
				}
				rows.Add(row.ToArray());
			}
			return rows;
		}

		private static IEnumerable<ICurveModel> SortCurves(IEnumerable<ICurveModel> curves, PlotViewModel viewModel)
		{
			// Each curve is wrapped in a table row view model (with null as the second argument)
			// so that the table's own column sorters can compare curves.
			var cmp = new ComparerWrapper<PlotTableRowViewModel>(viewModel.DashboardTableViewModel.PlotTableViewModel.TableColumnSorters);
			// OrderBy is stable, so curves that compare equal keep their group order. The sequence
			// is evaluated lazily, when GetRows enumerates it.
			return curves.Select(c => new PlotTableRowViewModel(c, null)).OrderBy(c => c, cmp).Select(c => c.Curve);
		}

		/// <summary>
		/// The curve order follows SelectedGroupKeys first and then the order of the curve groups.
		/// A key matching several groups adds all of their curves, and a repeated key adds its
		/// curves again.
		/// </summary>
		private static List<ICurveModel> CurvesToExport(EvaluationExportPlotModel exportSettings, PlotViewModel viewModel)
		{
			List<ICurveModel> curvesToExport = new List<ICurveModel>();
			foreach (string groupKey in exportSettings.SelectedGroupKeys)
			{
				foreach (CurveGroupModel cgm in viewModel.Model.GroupingModel.CurveGroups)
				{
					// A null key in SelectedGroupKeys throws NullReferenceException on this call.
					if (groupKey.Equals(cgm.GroupKey))
					{
						curvesToExport.AddRange(cgm.Curves);
					}
				}
			}
			return curvesToExport;
		}

		/// <summary>
		/// Writes a label and value pair on one row and moves down one row. The label cell receives
		/// the extra true argument.
		/// </summary>
		public void AddRow(SpreadsheetWorksheet worksheet, string leftText, string rightText)
		{
			worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, leftText, true);
			worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, rightText);
			AddCurrentAnchorIndex(1, 0);
		}

		/// <summary>
		/// Advances one row without writing anything, which produces the blank separator rows used
		/// after each table.
		/// </summary>
		public void AddRow()
		{
			AddCurrentAnchorIndex(1, 0);
		}

		private static string ToYesNo(bool value)
		{
			// Called here only with false, so the "Curve analysis" row reads "No" when no analysis
			// mode is selected.
			return value ? "Yes" : "No";
		}
	}
}
