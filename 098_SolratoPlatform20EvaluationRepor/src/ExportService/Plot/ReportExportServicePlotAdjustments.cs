/*
 * Copies the report-point adjustment state of a plot view model into a plot report object.
 * AddAdjustments runs four steps in a fixed order, and each step writes an on/off flag on the
 * ReportEvaluationItemPlot. The blank subtraction and adjustment-for-control steps also append a
 * table to plotReport.Tables when their flag is true. Each table row comes from a business-model
 * table item, wrapped in a new row view model to get its display text. Because tables are
 * appended, calling AddAdjustments twice on one report adds each active table twice.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.AdjustmentForControl;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.BlankSubtraction;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Plot
{
    internal static class ReportExportServicePlotAdjustments
    {
        /// <summary>
        /// The call order sets the order of tables in plotReport.Tables: when both are active,
        /// blank subtraction comes before adjustment for controls. The molecular weight and capture
        /// steps add no table.
        /// </summary>
        internal static void AddAdjustments(PlotViewModel viewModel, ReportEvaluationItemPlot plotReport)
        {
            AddAdjustmentsBlankSubtraction(viewModel, plotReport);
            AddAdjustmentsMolecularWeightAdjustment(viewModel, plotReport);
            AddAdjustmentsCaptureAdjustment(viewModel, plotReport);
            AddAdjustmentsAdjustmentForControls(viewModel, plotReport);
        }

        /// <summary>
        /// The flag is written in both states, so an inactive blank subtraction is recorded as
        /// false. The table is built only when the flag is true, so an inactive adjustment leaves
        /// no table at all rather than an empty one.
        /// </summary>
        private static void AddAdjustmentsBlankSubtraction(PlotViewModel viewModel, ReportEvaluationItemPlot plotReport)
        {
            bool blankSubtractionIsActive = viewModel.ReportPointAdjustmentsViewModel.BlankAdjustmentsActive;

            plotReport.BlankSubtractionIsActive = blankSubtractionIsActive;
            if (blankSubtractionIsActive)
            {
                AddAdjustmentsBlankSubtractionTable(viewModel, plotReport);
            }
        }

        private static void AddAdjustmentsBlankSubtractionTable(PlotViewModel viewModel, ReportEvaluationItemPlot plotReport)
        {
            // Rows are read from the business model under viewModel.Model, not from the
            // ReportPointAdjustmentsViewModel that supplied the active flag.
            BlankSubtractionModel blankSubtractionModel = viewModel.Model.ReportPointAdjustmentModel.BlankSubtractionModel;

            ReportTable tableBlankSubtraction = new ReportTable("Blank subtraction");

            // The cells added for each row below must follow this column order: Channel first as a
            // whole number, then the rest as text.
            tableBlankSubtraction.Grid.AddColumns(
                new ReportTableColumn(ReportTableColumnType.Number, ReportNumberFormat.NoDecimals, "", "Channel"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, "", "Curve"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, "", "Ligand"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, "", "Blank"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, "", "Subtraction settings"));

            // Row Ids are sequential strings in item order, starting at zero. With three items the
            // rows get "0", "1" and "2", because the post-increment yields the old value before
            // adding one.
            int rowId = 0;
            foreach (var blankSubtractionTableRow in blankSubtractionModel.TableModel.Items)
            {
                // A row view model is created for each item only to read its display values. Null
                // is passed as the second argument and the plot's GxPFeature as the third.
                var blankSubtractionTableRowViewModel = new BlankSubtractionTableRowViewModel(blankSubtractionTableRow, null, viewModel.GxPFeature);
                var reportTableRow = new ReportTableRow
                {
                    Id = (rowId++).ToString(),
                };
                reportTableRow.AddCell(new ReportTableCellValueInt(blankSubtractionTableRow.Channel));
                reportTableRow.AddCell(new ReportTableCellValueText(blankSubtractionTableRowViewModel.SelectedCurve));
                reportTableRow.AddCell(new ReportTableCellValueText(blankSubtractionTableRowViewModel.Ligand));
                // When no blank is selected, the null-conditional gives a null text cell instead
                // of throwing.
                reportTableRow.AddCell(new ReportTableCellValueText(blankSubtractionTableRowViewModel.SelectedBlank?.ToString()));
                reportTableRow.AddCell(new ReportTableCellValueText(blankSubtractionTableRowViewModel.SelectedSubtractionType.ToString()));

                tableBlankSubtraction.Grid.AddRow(reportTableRow);
            }
            plotReport.Tables.Add(tableBlankSubtraction);
        }
        /// <summary>
        /// Molecular weight adjustment is reported as a flag only; no table is produced in either
        /// state.
        /// </summary>
        private static void AddAdjustmentsMolecularWeightAdjustment(PlotViewModel viewModel, ReportEvaluationItemPlot plotReport)
        {
            plotReport.MolecularWeightAdjustmentIsActive = viewModel.ReportPointAdjustmentsViewModel.MwAdjustmentsActive;
        }

        /// <summary>
        /// Capture-ligand adjustment likewise contributes only its active flag.
        /// </summary>
        private static void AddAdjustmentsCaptureAdjustment(PlotViewModel viewModel, ReportEvaluationItemPlot plotReport)
        {
            plotReport.CaptureLigandAdjustmentIsActive = viewModel.ReportPointAdjustmentsViewModel.CaptureAdjustmentsActive;
        }

        /// <summary>
        /// This follows the same pattern as blank subtraction: the flag is always written, and the
        /// table is added only when the flag is true.
        /// </summary>
        private static void AddAdjustmentsAdjustmentForControls(PlotViewModel viewModel, ReportEvaluationItemPlot plotReport)
        {
            bool adjustmentForControlIsActive = viewModel.ReportPointAdjustmentsViewModel.AdjustmentForControlAdjustmentsActive;

            plotReport.ControlAdjustmentIsActive = adjustmentForControlIsActive;
            if (adjustmentForControlIsActive)
            {
                AddAdjustmentsAdjustmentForControlsTable(viewModel, plotReport);
            }
        }

        private static void AddAdjustmentsAdjustmentForControlsTable(PlotViewModel viewModel, ReportEvaluationItemPlot plotReport)
        {
            AdjustmentForControlModel adjustmentForControlModel = viewModel.Model.ReportPointAdjustmentModel.AdjustmentForControlModel;

            ReportTable tableAdjustmentForControls = new ReportTable("Adjustment for controls");
            // The eight columns are in the same order as the cells added below; only Channel is
            // numeric.
            tableAdjustmentForControls.Grid.AddColumns(
                new ReportTableColumn(ReportTableColumnType.Number, ReportNumberFormat.NoDecimals, "", "Channel"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, "", "Curve"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, "", "Ligand"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, "", "Report point"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, "", "Positive control"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, "", "Positive control fit"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, "", "Negative control"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, "", "Negative control fit"));

            foreach (var adjustmentForControlTableRow in adjustmentForControlModel.TableModel.Items)
            {
                // As for blank subtraction, a row view model is created for each item to get the
                // curve, report point, controls and fits as display text.
                var adjustmentForControlTableRowViewModel = new AdjustmentForControlTableRowViewModel(adjustmentForControlTableRow, null, viewModel.GxPFeature);
                // Unlike the blank subtraction rows, these rows are given no Id.
                var reportTableRow = new ReportTableRow();
                reportTableRow.AddCell(new ReportTableCellValueInt(adjustmentForControlTableRow.Channel));
                reportTableRow.AddCell(new ReportTableCellValueText(adjustmentForControlTableRowViewModel.SelectedCurve));
                reportTableRow.AddCell(new ReportTableCellValueText(adjustmentForControlTableRowViewModel.Ligand));
                reportTableRow.AddCell(new ReportTableCellValueText(adjustmentForControlTableRowViewModel.SelectedReportPoint));
                reportTableRow.AddCell(new ReportTableCellValueText(adjustmentForControlTableRowViewModel.SelectedPositiveControl.ToString()));
                reportTableRow.AddCell(new ReportTableCellValueText(adjustmentForControlTableRowViewModel.SelectedPositiveFit));
                reportTableRow.AddCell(new ReportTableCellValueText(adjustmentForControlTableRowViewModel.SelectedNegativeControl.ToString()));
                reportTableRow.AddCell(new ReportTableCellValueText(adjustmentForControlTableRowViewModel.SelectedNegativeFit));
                tableAdjustmentForControls.Grid.AddRow(reportTableRow);
            }

            plotReport.Tables.Add(tableAdjustmentForControls);
        }
    }
}
