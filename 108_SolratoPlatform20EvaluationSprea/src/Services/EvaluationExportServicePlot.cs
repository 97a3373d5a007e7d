/*
 * Writes one plot evaluation to a new spreadsheet worksheet. ExportEvaluation runs the sections in
 * a fixed order: grouping information and thumbnails when images are included, then the plot data
 * table, then adjustments if requested, then the curve analysis tables, and last the machine
 * learning settings. Every section writes at the shared row and column anchor kept by the base
 * class and then moves that anchor down with AddCurrentAnchorIndex, so the order of calls sets the
 * vertical layout of the sheet. View-model flags that the export changes for a while are put back
 * in finally blocks, so they are reset even when a section throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    /// <summary>
    /// Implements the adjustments callback interface, so a plot adjustments helper can be handed
    /// this instance and receive its public AddRow methods.
    /// </summary>
    internal class EvaluationExportServicePlot : EvaluationExportServiceEvaluationItemBase, IEvaluationExportServicePlotAdjustmentsCallback
    {
        /// <summary>
        /// Scientific number format with two decimals, so that 12345 is shown as 1.23E+04. It is
        /// used for every computed result column in the curve analysis tables.
        /// </summary>
        private const string DigitsFormat = "0.00E+00";

        /// <summary>
        /// The image creator is passed unchanged to the base class, which owns thumbnail image
        /// creation.
        /// </summary>
        public EvaluationExportServicePlot(IEvaluationExportImageCreator evaluationExportImageCreator)
            : base(evaluationExportImageCreator)
        {
        }

        /// <summary>
        /// The workbook gets one worksheet for this item, named from itemName and marked according
        /// to the procedure's GxP state and the requested GxP mode. The rest of the method fills
        /// that worksheet from top to bottom.
        /// </summary>
        public void ExportEvaluation(string itemName, EvaluationExportGxPMode exportGxPMode, EvaluationExportPlotModel exportSettings, PlotViewModel viewModel, SpreadsheetWorkbook workbook)
        {
            try
            {
                // The marker flag stays set for every section below, including the MarkerProvider
                // built in GetRows. The finally block always sets it to false afterwards, even
                // when a section throws.
                viewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;

                var worksheet = AddWorksheet(itemName, viewModel.Model.IsGxPPublishedProcedure, exportGxPMode, workbook);

                // Grouping information and thumbnails are written only when images are included.
                // Without them, the plot table starts at the first anchor row.
                if (exportSettings.ImagesIncluded)
                {
                    AddGroupingInformation(viewModel, worksheet);
                    CreateThumbnailImagesOverrideIsExcludedDataShown(worksheet, exportSettings, viewModel);
                }

                // The plot data table is written in every case, whatever the other settings are.
                AddPlotTableToWorksheet(worksheet, exportSettings, viewModel);

                if (exportSettings.IncludeAdjustments)
                {
                    // The adjustments helper gets this instance as its callback, and its output
                    // lands below the plot table.
                    var serviceParametersAdjustment = new EvaluationExportServicePlotAdjustments(this);
                    serviceParametersAdjustment.AddAdjustments(viewModel, worksheet);
                }

                // Curve analysis is written before machine learning, so the prediction rows come
                // at the bottom of the sheet.
                AddCurveAnalysis(viewModel, worksheet);
                AddMachineLearning(viewModel, worksheet);
            }
            finally
            {
                viewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
            }
        }

        /// <summary>
        /// Writes the label, the grouping mode text and, for custom grouping only, the chosen
        /// groupings in a third column, all on one row.
        /// </summary>
        private void AddGroupingInformation(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, "Data grouping");
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, viewModel.PlotGroupingViewModel.GroupingModeDisplayString);

            if (viewModel.PlotGroupingViewModel.GroupingMode == PlotCurveGroupingMode.Custom)
            {
                worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 2, viewModel.PlotGroupingViewModel.GroupingChoicesDisplayString);
            }

            // Moves the anchor down two rows, which leaves one empty row between the grouping line
            // and whatever comes next.
            AddCurrentAnchorIndex(2, 0);
        }

        /// <summary>
        /// Writes a bold "Curve analysis" row naming the selected mode, followed by that mode's
        /// settings table and then its results table. Any mode other than PLA or EC50 produces the
        /// single row "Curve analysis: No" and no tables.
        /// </summary>
        private void AddCurveAnalysis(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            switch (viewModel.CurveAnalysisSettingsViewModel.SelectedCurveAnalysisMode)
            {
                case CurveAnalysisMode.Pla:
                    AddRow(worksheet, "Curve analysis", "PLA");
                    AddPlaSettingTable(viewModel, worksheet);
                    AddPlaResultTable(viewModel, worksheet);
                    return;

                case CurveAnalysisMode.Ec50:
                    AddRow(worksheet, "Curve analysis", "EC50");
                    AddEc50SettingTable(viewModel, worksheet);
                    AddEc50ResultTable(viewModel, worksheet);
                    return;

                default:
                    AddRow(worksheet, "Curve analysis", ToYesNo(false));
                    return;
            }
        }

        /// <summary>
        /// When the prediction feature is not available, the method returns at once and writes
        /// nothing. Otherwise it writes an empty row, the binder prediction state, the model name
        /// (blank when prediction is off) and a model version row.
        /// </summary>
        private void AddMachineLearning(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            if (!viewModel.Model.PlotFeatureAvailability.IsMachineLearningPredictionFeatureAvailable)
            {
                return;
            }

            AddRow();
            var machineLearningSettingsModel = viewModel.Model.MachineLearningModel.MachineLearningSettingsModel;
            AddRow(worksheet, "Binder prediction", machineLearningSettingsModel.UseMachineLearning ? "Active" : "None");
            AddRow(worksheet, "Prediction model", machineLearningSettingsModel.UseMachineLearning ? machineLearningSettingsModel.PredictionModelName : string.Empty);
            // The version label is written without moving the anchor, so the value goes into the
            // next column of the same row. The final AddRow then moves past that row.
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, "Model version", isBold: true);

            // The version cell is left blank when prediction is off, and also when the latest
            // version is not selected and ModelVersion is 0 or negative. For example, ModelVersion
            // 3 with latest not selected writes 3, while ModelVersion 0 writes nothing.
            if (machineLearningSettingsModel.UseMachineLearning)
            {
                if (machineLearningSettingsModel.IsLatestModelVersionSelected)
                {
                    worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, "Latest");
                }
                else if (machineLearningSettingsModel.ModelVersion > 0)
                {
                    worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, machineLearningSettingsModel.ModelVersion);
                }
            }

            AddRow();
        }

        /// <summary>
        /// Convert NaN and infinity values to null
        /// </summary>
        public static double? ConvertInfinityAndNaNToNull(double value)
        {
            return double.IsInfinity(value) || double.IsNaN(value) ? null : new double?(value);
        }

        /// <summary>
        /// Builds the EC50 relative potency table with four fixed columns, then two confidence
        /// columns when any result has a detailed interval, then a fit message column when any
        /// result has one. The flags are tested again for each row, so the cells line up with the
        /// headers.
        /// </summary>
        private void AddEc50ResultTable(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            Ec50Model tableModel = viewModel.Model.CurveAnalysisSettingsModel.Ec50Model;

            var table = new SpreadsheetDataTable();

            var columns = new List<SpreadsheetDataColumn>
            {
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Group", 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Control", 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Sample", 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Relative potency", DigitsFormat)
            };

            if (tableModel.AnyDetailedConfidenceInterval)
            {
                columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "95% confidence low", DigitsFormat));
                columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "95% confidence high", DigitsFormat));
            }

            if (tableModel.AnyDetailedFitMessage)
            {
                columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Fit message", 0));
            }

            table.AddColumns(columns);

            // The results are cast to the point source interface so that ResultTable.Sort can
            // order them the way the result table is ordered. The loop then reads that list, so
            // rows appear in that order.
            var additionalColumns = tableModel.AllResults.Cast<ICurveAnalysisPointSource>().ToList();
            tableModel.ResultTable.Sort(additionalColumns);

            // Casting back to Ec50ResultModel throws InvalidCastException if any result in
            // AllResults is of another type.
            foreach (Ec50ResultModel curveModel in additionalColumns.Cast<Ec50ResultModel>())
            {
                var rowViewModel = new Ec50ResultsTableRowViewModel(curveModel);
                // These four values must stay in the same order as the first four columns declared
                // above.
                var values = new List<object> { rowViewModel.GroupName, rowViewModel.Control, rowViewModel.Sample, ConvertInfinityAndNaNToNull(rowViewModel.Model.RelativePotency) };

                if (tableModel.AnyDetailedConfidenceInterval)
                {
                    values.Add(ConvertInfinityAndNaNToNull(rowViewModel.Model.LowerConfidenceInterval));
                    values.Add(ConvertInfinityAndNaNToNull(rowViewModel.Model.UpperConfidenceInterval));
                }

                if (tableModel.AnyDetailedFitMessage)
                {
                    values.Add(rowViewModel.FitMessage);
                }

                table.AddRow(values.ToArray());
            }

            worksheet.AppendTable(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, table);
            // Moves down by the header row plus one row per result; three results move the anchor
            // four rows. The AddRow that follows leaves one empty row.
            AddCurrentAnchorIndex(1 + table.Rows.Count, 0);

            AddRow();
        }

        /// <summary>
        /// Builds the EC50 fit settings table with one row per curve, collected from every group's
        /// unique curves. InflectionPoint fills the EC50 column, Rhi and Rlo fill the upper and
        /// lower asymptote columns, A2 fills the Hill coefficient column and Chi2 fills the Chi²
        /// column.
        /// </summary>
        private void AddEc50SettingTable(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            Ec50Model tableModel = viewModel.Model.CurveAnalysisSettingsModel.Ec50Model;

            var settingsTable = new SpreadsheetDataTable();

            var columns = new List<SpreadsheetDataColumn>
            {
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, Ec50SettingsTableRowViewModel.GroupHeader, 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, Ec50SettingsTableRowViewModel.CurveHeader, 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, Ec50SettingsTableRowViewModel.Ec50Header, DigitsFormat),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, Ec50SettingsTableRowViewModel.UpperAsymptoteHeader, DigitsFormat),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, Ec50SettingsTableRowViewModel.LowerAsymptoteHeader, DigitsFormat),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, Ec50SettingsTableRowViewModel.HillCoefficientHeader, DigitsFormat),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, Ec50SettingsTableRowViewModel.Chi2Header, DigitsFormat),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, Ec50SettingsTableRowViewModel.FunctionHeader, 0)
            };

            if (tableModel.AnyDetailedFitMessage)
            {
                columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, Ec50SettingsTableRowViewModel.FitMessageHeader, 0));
            }

            settingsTable.AddColumns(columns);

            // SelectMany flattens the groups in their own order before the settings table's Sort
            // orders the combined list.
            var curves = tableModel.Groups.SelectMany(g => g.AllUniqueCurveModels).Cast<ICurveAnalysisPointSource>().ToList();
            tableModel.SettingsTable.Sort(curves);
            foreach (Ec50CurveModel curveModel in curves.Cast<Ec50CurveModel>())
            {
                // The value order here must match the column order above, because cells are placed
                // by position and not by header name.
                var values = new List<object>
                {
                    curveModel.GroupName,
                    curveModel.Name,
                    ConvertInfinityAndNaNToNull(curveModel.InflectionPoint),
                    ConvertInfinityAndNaNToNull(curveModel.Rhi),
                    ConvertInfinityAndNaNToNull(curveModel.Rlo),
                    ConvertInfinityAndNaNToNull(curveModel.A2),
                    ConvertInfinityAndNaNToNull(curveModel.Chi2),
                    curveModel.ModelUsed
                };

                if (tableModel.AnyDetailedFitMessage)
                {
                    values.Add(curveModel.FitMessage);
                }

                settingsTable.AddRow(values.ToArray());
            }

            worksheet.AppendTable(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, settingsTable);
            AddCurrentAnchorIndex(1 + settingsTable.Rows.Count, 0);

            AddRow();
        }

        /// <summary>
        /// Builds the PLA results table. Its layout is the fixed identity and potency columns, the
        /// optional confidence pair, seven slope and R² columns that always appear, and an optional
        /// fit message column.
        /// </summary>
        private void AddPlaResultTable(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            PlaModel tableModel = viewModel.Model.CurveAnalysisSettingsModel.PlaModel;

            var table = new SpreadsheetDataTable();

            var columns = new List<SpreadsheetDataColumn>();
            columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Group", 0));
            columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Control", 0));
            columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Sample", 0));
            columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Relative potency", DigitsFormat));

            if (tableModel.AnyDetailedConfidenceInterval)
            {
                columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "95% confidence low", DigitsFormat));
                columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "95% confidence high", DigitsFormat));
            }

            columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Common slope", DigitsFormat));
            columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Common R²", DigitsFormat));
            columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Control slope", DigitsFormat));
            columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Sample slope", DigitsFormat));
            columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Control R²", DigitsFormat));
            columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Sample R²", DigitsFormat));
            columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Slope ratio S/C", DigitsFormat));

            if (tableModel.AnyDetailedFitMessage)
            {
                columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Fit message", 0));
            }

            table.AddColumns(columns);

            // ResultTable.Sort orders the list before the loop reads it, so the rows follow the
            // result table's ordering.
            var additionalColumns = tableModel.AllResults.Cast<ICurveAnalysisPointSource>().ToList();
            tableModel.ResultTable.Sort(additionalColumns);

            foreach (PlaResultModel curveModel in additionalColumns.Cast<PlaResultModel>())
            {
                var rowViewModel = new PlaResultsTableRowViewModel(curveModel);
                var values = new List<object>();

                values.Add(rowViewModel.GroupName);
                values.Add(rowViewModel.Control);
                values.Add(rowViewModel.Sample);
                values.Add(ConvertInfinityAndNaNToNull(rowViewModel.Model.RelativePotency));

                // This conditional has to mirror the column conditional above. Otherwise every
                // later value would move into the wrong column.
                if (tableModel.AnyDetailedConfidenceInterval)
                {
                    values.Add(ConvertInfinityAndNaNToNull(rowViewModel.Model.LowerConfidenceInterval));
                    values.Add(ConvertInfinityAndNaNToNull(rowViewModel.Model.UpperConfidenceInterval));
                }

                // The seven values are added in the same order as the seven slope and R² headers.
                values.Add(ConvertInfinityAndNaNToNull(rowViewModel.Model.CommonSlope));
                values.Add(ConvertInfinityAndNaNToNull(rowViewModel.Model.CommonR2));
                values.Add(ConvertInfinityAndNaNToNull(rowViewModel.Model.ControlSlope));
                values.Add(ConvertInfinityAndNaNToNull(rowViewModel.Model.SampleSlope));
                values.Add(ConvertInfinityAndNaNToNull(rowViewModel.Model.ControlR2));
                values.Add(ConvertInfinityAndNaNToNull(rowViewModel.Model.SampleR2));
                values.Add(ConvertInfinityAndNaNToNull(rowViewModel.Model.SlopeRatio));

                if (tableModel.AnyDetailedFitMessage)
                {
                    values.Add(rowViewModel.FitMessage);
                }

                table.AddRow(values.ToArray());
            }

            worksheet.AppendTable(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, table);
            // Moves the anchor down by the header row plus one row per result, and then leaves one
            // empty row.
            AddCurrentAnchorIndex(1 + table.Rows.Count, 0);

            AddRow();
        }

        /// <summary>
        /// Builds the PLA settings table with one row per group, using a one-decimal format.
        /// AbsoluteLowerLimit and AbsoluteUpperLimit fill Low and High, while LowerLimit and
        /// UpperLimit fill the percentage columns.
        /// </summary>
        private void AddPlaSettingTable(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            PlaModel tableModel = viewModel.Model.CurveAnalysisSettingsModel.PlaModel;

            var settingsTable = new SpreadsheetDataTable();

            var columns = new List<SpreadsheetDataColumn>
            {
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Group", 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Low", "0.0"),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "High", "0.0"),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Low (%)", "0.0"),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "High (%)", "0.0")
            };

            if (tableModel.AnyDetailedFitMessage)
            {
                columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Fit message", 0));
            }

            settingsTable.AddColumns(columns);

            // Groups are sorted through the settings table's sorter, and the cast back to
            // PlaSettingsModel throws if a group is of another type.
            var sourceGroups = tableModel.Groups.Cast<ICurveAnalysisPointSource>().ToList();
            tableModel.SettingsTable.Sort(sourceGroups);

            foreach (PlaSettingsModel sourceGroup in sourceGroups.Cast<PlaSettingsModel>())
            {
                var row = new PlaSettingsTableRowViewModel(sourceGroup);
                var values = new List<object>
                {
                    row.GroupName,
                    row.Model.AbsoluteLowerLimit,
                    row.Model.AbsoluteUpperLimit,
                    row.Model.LowerLimit,
                    row.Model.UpperLimit
                };

                if (tableModel.AnyDetailedFitMessage)
                {
                    values.Add(row.Model.FitMessage);
                }

                settingsTable.AddRow(values.ToArray());
            }

            worksheet.AppendTable(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, settingsTable);
            // Moves the anchor down by the header row plus one row per group, and then leaves one
            // empty row.
            AddCurrentAnchorIndex(1 + settingsTable.Rows.Count, 0);

            AddRow();
        }

        /// <summary>
        /// Sets IsExcludedDataShown to the export setting only while the thumbnails are drawn. The
        /// saved value is restored in finally, so the on-screen plot keeps its state even if image
        /// creation throws.
        /// </summary>
        private void CreateThumbnailImagesOverrideIsExcludedDataShown(SpreadsheetWorksheet worksheet, EvaluationExportEvaluationItemBaseModel exportSettings, PlotViewModel viewModel)
        {
            var isExcludedDataShownOld = viewModel.Model.IsExcludedDataShown;
            try
            {
                viewModel.Model.IsExcludedDataShown = exportSettings.IncludeExcludedData;

                // An extra key is appended after the selected group keys, so the image step
                // receives it along with the groups.
                var legendKeys = exportSettings.SelectedGroupKeys.Concat(new List<string> { "Legend_for_export_key" });

                CreateThumbnailImages(viewModel, exportSettings.ImageSize, exportSettings.IncludeExcludedData, exportSettings.ImagePosition, exportSettings.ImagesPerRow, legendKeys, worksheet);
            }
            finally
            {
                viewModel.Model.IsExcludedDataShown = isExcludedDataShownOld;
            }
        }

        /// <summary>
        /// Writes the plot data table with one column per exported point source and one row per
        /// exported curve.
        /// </summary>
        private void AddPlotTableToWorksheet(SpreadsheetWorksheet worksheet, EvaluationExportPlotModel exportSettings, PlotViewModel viewModel)
        {
            SpreadsheetDataTable table = new SpreadsheetDataTable();

            AdjustmentResponseType adjustmentResponseType = viewModel.Model.ReportPointAdjustmentModel.AssignedAdjustmentResponseType;

            // The concentration unit comes from the same curve selection used for the rows, so
            // the column display names match the exported curves.
            var displayNames = new PlotCurvePointSourceDisplayNames(EnumDisplayNames.ConcentrationUnitFor(CurvesToExport(exportSettings, viewModel)), adjustmentResponseType);

            // The point sources are materialized once, so column headers and row cells come from
            // the same sequence in the same order.
            List<ICurvePointSource> curvePointSources = GetCurvePointSources(exportSettings, viewModel).ToList();

            IEnumerable<SpreadsheetDataColumn> columns = CreateSpreadsheetColumns(curvePointSources, displayNames);
            table.AddColumns(columns);

            IEnumerable<object[]> rows = GetRows(exportSettings, viewModel, curvePointSources);
            table.AddRows(rows);

            AddTableToWorksheet(worksheet, table);
            // Moves the anchor down by the table's row count plus three rows.
            AddCurrentAnchorIndex(3 + table.Rows.Count, 0);
        }

        /// <summary>
        /// Returns the point sources for the current table columns, or for every column that the
        /// table's source roots can create. Any other option value leaves the result null, which
        /// makes ToList in the caller throw ArgumentNullException.
        /// </summary>
        private static IEnumerable<ICurvePointSource> GetCurvePointSources(EvaluationExportPlotModel exportSettings, PlotViewModel viewModel)
        {
            PlotTableModel tableModel = viewModel.Model.TableModel;
            IEnumerable<ICurvePointSource> curvePointSources = null;
            if (exportSettings.TableColumnOption == ExportTableColumnOption.CurrentlyDisplayed)
            {
                curvePointSources = tableModel.CurrentColumns.Select(c => c.Source).AsEnumerable();
            }
            else if (exportSettings.TableColumnOption == ExportTableColumnOption.All)
            {
                // Cast keeps null roots as null instead of throwing, which is why the loop checks
                // for null groups.
                IEnumerable<CurvePointSourceColumnGroup> groups = viewModel.DashboardTableViewModel.PlotTableViewModel.SourceRoots.Cast<CurvePointSourceColumnGroup>();
                var columnsToAdd = new List<CurvePointSourceTableColumnViewModel>();
                foreach (CurvePointSourceColumnGroup group in groups)
                {
                    if (group != null)
                    {
                        // Each group receives the columns collected so far. ToList materializes
                        // the group's result before AddRange changes that same list.
                        columnsToAdd.AddRange(group.CreateColumnsToAdd(columnsToAdd).ToList());
                    }
                }

                curvePointSources = columnsToAdd.Select(cc => cc.PointSource).ToList<ICurvePointSource>().AsEnumerable();
            }
            return curvePointSources;
        }

        private static IEnumerable<SpreadsheetDataColumn> CreateSpreadsheetColumns(IEnumerable<ICurvePointSource> curvePointSources, ICurvePointSourceDisplayNames displayNames)
        {
            return curvePointSources.Select(pointSource => CreateColumn(pointSource, displayNames)).ToArray();
        }

        /// <summary>
        /// Uses the custom number format when the converted settings have one, and the built-in
        /// format otherwise. The two-level headings come from the display names for the point
        /// source.
        /// </summary>
        private static SpreadsheetDataColumn CreateColumn(ICurvePointSource curvePointSource, ICurvePointSourceDisplayNames displayNames)
        {
            SpreadsheetDataColumnSettings settings = ColumnSettingsConverter.ToDataColumnSettings(curvePointSource.ValueFormatType);
            var majorColumnHeading = displayNames.FindMajorColumnHeading(curvePointSource);
            var minorColumnHeading = displayNames.FindMinorColumnHeading(curvePointSource);

            return settings.CustomFormat == null 
                ? new SpreadsheetDataColumn(settings.DataType, majorColumnHeading, minorColumnHeading, settings.BuiltInFormat) 
                : new SpreadsheetDataColumn(settings.DataType, majorColumnHeading, minorColumnHeading, settings.CustomFormat);
        }

        /// <summary>
        /// Collects the curves of the selected groups and sorts them by the plot table's active
        /// column sorters. It drops excluded curves unless excluded data is included, then builds
        /// one cell per point source in column order.
        /// </summary>
        private static IEnumerable<object[]> GetRows(EvaluationExportPlotModel exportSettings, PlotViewModel viewModel, List<ICurvePointSource> curvePointSources)
        {
            var rows = new List<object[]>();

            IEnumerable<ICurveModel> selectedGrouping = SortCurves(
                CurvesToExport(exportSettings, viewModel), viewModel);

            // Exclusion is read through the marker model while ExportEvaluation has the global
            // assignment flag set.
            IMarkerProvider markers = new MarkerProvider(viewModel.Model.MarkerModel);

            foreach (var curve in selectedGrouping)
            {
                if (exportSettings.IncludeExcludedData || !markers.Excluded(curve))
                {
                    var rowValues = new List<object>();
                    foreach (ICurvePointSource curvePointSource in curvePointSources)
                    {
                        // A failure while reading one cell is caught and written as a spreadsheet
                        // error value. The row keeps one cell per column, and the export goes on.
                        try
                        {
                            object value = curvePointSource.ValueFor(curve);
                            if (curvePointSource is InjectVariableSource)
                            {
                                // Inject variable values are converted for display. A value that
                                // is not IComparable fails the cast, and that cell becomes the
                                // error value.
                                value = InjectColumnValueConverter.ConvertToColumnValue((IComparable)value);
                            }
                            rowValues.Add(value);
                        }
                        catch (Exception)
                        {
                            rowValues.Add(SpreadsheetError.Value);
                        }
                    }

                    rows.Add(rowValues.ToArray());
                }
            }

            return rows;
        }

        /// <summary>
        /// Wraps each curve in a table row view model, orders the rows with a comparer built from
        /// the table's column sorters, and unwraps them. OrderBy is stable, so curves that compare
        /// equal keep the order of the selected groups. The query is lazy and runs when GetRows
        /// enumerates it.
        /// </summary>
        private static IEnumerable<ICurveModel> SortCurves(IEnumerable<ICurveModel> curves, PlotViewModel viewModel)
        {
            var comparer = new ComparerWrapper<PlotTableRowViewModel>(viewModel.DashboardTableViewModel.PlotTableViewModel.TableColumnSorters);
            return curves.Select(c => new PlotTableRowViewModel(c, null)).OrderBy(c => c, comparer).Select(c => c.Curve);
        }

        /// <summary>
        /// Returns a new list on each call. Curves are added in the order of SelectedGroupKeys, and
        /// keys are matched by ordinal, case-sensitive comparison. With keys "B" then "A", the
        /// curves of group B come first. A key that matches no group adds nothing, and a key listed
        /// twice adds its curves twice.
        /// </summary>
        private static List<ICurveModel> CurvesToExport(EvaluationExportPlotModel exportSettings, PlotViewModel viewModel)
        {
            var selectedCurves = new List<ICurveModel>();
            foreach (string selectedGroupKey in exportSettings.SelectedGroupKeys)
            {
                foreach (CurveGroupModel curveGroupModel in viewModel.Model.GroupingModel.CurveGroups)
                {
                    if (selectedGroupKey.Equals(curveGroupModel.GroupKey, StringComparison.Ordinal))
                    {
                        selectedCurves.AddRange(curveGroupModel.Curves);
                    }
                }
            }

            return selectedCurves;
        }

        /// <summary>
        /// Writes a bold label and a plain value next to it, then moves the anchor down one row.
        /// </summary>
        public void AddRow(SpreadsheetWorksheet worksheet, string leftText, string rightText)
        {
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, leftText, isBold: true);
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, rightText);

            AddCurrentAnchorIndex(1, 0);
        }

        /// <summary>
        /// Moves the anchor down one row without writing anything, which leaves an empty row
        /// between sections.
        /// </summary>
        public void AddRow()
        {
            AddCurrentAnchorIndex(1, 0);
        }

        /// <summary>
        /// Curve analysis uses this only with false, which writes "No" when neither PLA nor EC50 is
        /// selected.
        /// </summary>
        private static string ToYesNo(bool value)
        {
            return value ? "Yes" : "No";
        }
    }
}
