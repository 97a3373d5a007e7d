/*
 * Writes the report point adjustment section of a plot evaluation export. It writes four yes/no
 * lines, in this order: blank subtraction, molecular weight, capture/ligand and adjustment for
 * controls. Each line is followed by a parameterless callback row. Blank subtraction and
 * adjustment for controls also get a detail table below their line when they are active. The
 * callback owns row writing and the current anchor, so this class only appends tables at the
 * callback's anchor and moves it down by the rows it wrote.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.AdjustmentForControl;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.BlankSubtraction;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    internal class EvaluationExportServicePlotAdjustments
    {
        /// <summary>
        /// Supplies the anchor position and row writing that are shared with the export service
        /// running this section.
        /// </summary>
        private readonly IEvaluationExportServicePlotAdjustmentsCallback _callback;

        public EvaluationExportServicePlotAdjustments(IEvaluationExportServicePlotAdjustmentsCallback callback)
        {
            _callback = callback;
        }

        public void AddAdjustments(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            // The call order fixes the order of the sections on the worksheet.
            AddAdjustmentsBlankSubtraction(viewModel, worksheet);
            AddAdjustmentsMolecularWeightAdjustment(viewModel, worksheet);
            AddAdjustmentsCaptureAdjustment(viewModel, worksheet);
            AddAdjustmentsAdjustmentForControls(viewModel, worksheet);
        }

        private void AddAdjustmentsBlankSubtraction(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            var blankSubtractionActive = viewModel.ReportPointAdjustmentsViewModel.BlankAdjustmentsActive;
            _callback.AddRow(worksheet, "Blank subtraction", ToYesNo(blankSubtractionActive));

            if (blankSubtractionActive == true)
            {
                // The detail table comes between the yes/no line and the closing row, so it stays
                // inside its own section.
                AddAdjustmentsBlankSubtractionTable(viewModel, worksheet);
            }

            // This closing row is added whether or not the detail table was written.
            _callback.AddRow();
        }

        private void AddAdjustmentsBlankSubtractionTable(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            var blankSubtractionModel = viewModel.Model.ReportPointAdjustmentModel.BlankSubtractionModel;
            var blankSubtractionTableModel = blankSubtractionModel.TableModel;

            var dataTable = new SpreadsheetDataTable();
            dataTable.AddColumns(new[] {
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Channel", 1),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Sensorgram", 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Flow cell", 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Ligand", 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Blank", 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Subtraction settings", 0) });

            foreach (var row in blankSubtractionTableModel.Items)
            {
                // A row view model is built for each table row only to read its displayed values.
                // The second constructor argument is passed as null.
                var blankSubtractionTableRowViewModel = new BlankSubtractionTableRowViewModel(row, null, viewModel.GxPFeature);

                dataTable.AddRow(new object[] {
                    row.Channel, 
                    blankSubtractionTableRowViewModel.SelectedCurve, 
                    blankSubtractionTableRowViewModel.FlowCell, 
                    blankSubtractionTableRowViewModel.Ligand, 
                    blankSubtractionTableRowViewModel.SelectedBlank?.ToString(), 
                    blankSubtractionTableRowViewModel.SelectedSubtractionType });
            }

            // The table is written at the callback's anchor. The anchor then moves down one row
            // more than the data rows, so 4 rows move it down 5.
            worksheet.AppendTable(_callback.CurrentRowAnchorIndex, _callback.CurrentColumnAnchorIndex, dataTable);
            _callback.AddCurrentAnchorIndex(offsetRow: 1 + dataTable.Rows.Count, offsetColumn: 0);
        }

        private void AddAdjustmentsMolecularWeightAdjustment(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            _callback.AddRow(worksheet, "Molecular weight adjustment",
                ToYesNo(viewModel.ReportPointAdjustmentsViewModel.MwAdjustmentsActive));

            _callback.AddRow();
        }

        private void AddAdjustmentsCaptureAdjustment(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            _callback.AddRow(worksheet, "Capture/ligand adjustment",
                ToYesNo(viewModel.ReportPointAdjustmentsViewModel.CaptureAdjustmentsActive));

            _callback.AddRow();
        }

        private void AddAdjustmentsAdjustmentForControls(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            var adjustmentForControlsActive = viewModel.ReportPointAdjustmentsViewModel.AdjustmentForControlAdjustmentsActive;
            _callback.AddRow(worksheet, "Adjustment for controls",
                ToYesNo(adjustmentForControlsActive));

            // The control table is written only when the adjustment is active; otherwise the
            // section is just the yes/no line and the closing row.
            if (adjustmentForControlsActive == true)
            {
                AddAdjustmentsAdjustmentForControlsTable(viewModel, worksheet);
            }

            _callback.AddRow();
        }

        private void AddAdjustmentsAdjustmentForControlsTable(PlotViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            var adjustmentForControlModel = viewModel.Model.ReportPointAdjustmentModel.AdjustmentForControlModel;
            var adjustmentForControlTableModel = adjustmentForControlModel.TableModel;

            var dataTable = new SpreadsheetDataTable();
            dataTable.AddColumns(new[] {
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Channel", 1),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Sensorgram", 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Flow cell", 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Ligand", 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Report point", 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Positive control", 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Positive control fit", 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Negative control", 0),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Negative control fit", 0) });

            foreach (var row in adjustmentForControlTableModel.Items)
            {
                var adjustmentForControlTableRowViewModel =
                    new AdjustmentForControlTableRowViewModel(row, null, viewModel.GxPFeature);

                // The values must stay in the order of the nine columns declared above. The
                // control selections are written as their ToString text.
                dataTable.AddRow(new object[] {
                    row.Channel, 
                    adjustmentForControlTableRowViewModel.SelectedCurve, 
                    adjustmentForControlTableRowViewModel.FlowCell, 
                    adjustmentForControlTableRowViewModel.Ligand,
                    adjustmentForControlTableRowViewModel.SelectedReportPoint,
                    adjustmentForControlTableRowViewModel.SelectedPositiveControl.ToString(),
                    adjustmentForControlTableRowViewModel.SelectedPositiveFit,
                    adjustmentForControlTableRowViewModel.SelectedNegativeControl.ToString(),
                    adjustmentForControlTableRowViewModel.SelectedNegativeFit });
            }

            worksheet.AppendTable(_callback.CurrentRowAnchorIndex, _callback.CurrentColumnAnchorIndex, dataTable);
            // This uses the same one-row margin as the blank subtraction table.
            _callback.AddCurrentAnchorIndex(offsetRow: 1 + dataTable.Rows.Count, offsetColumn: 0);
        }
        
        private static string ToYesNo(bool value)
        {
            // false becomes "No", and true becomes "Yes".
            return value == false ? "No" : "Yes";
        }
    }
}
