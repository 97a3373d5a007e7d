/*
 * Builds the "Concentration parameters" table for an evaluation item from the dashboard's
 * fit-parameter view model. AddParameterTable attaches an empty table first and then picks a grid
 * layout by the runtime type of the parameter table: four-parameter fit or linear fit. Each layout
 * helper defines its columns and then adds one row per view-model row, in the same order.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.FitParameters;
using System;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Concentration
{
    internal static class ExportServiceConcentrationParameterTable
    {
        internal static EvaluationExportResult AddParameterTable(EvaluationItem evalItem, ConcentrationViewModel viewModel)
        {
            // The table is added to the item before its type is checked, so the unhandled-type
            // exception below leaves an empty table attached.
            var table = new Table("Concentration parameters");
            evalItem.Tables.Add(table);

            var parameterTable = viewModel.DashboardParametersViewModel.ConcentrationParameterTable;

            // Dispatch is by pattern match on the concrete type, so adding a new fit type needs a
            // branch here and a matching helper.
            if (parameterTable is FourParameterFitTableViewModel fourParameterFitTableViewModel)
            {
                return AddFourParameterFitTable(fourParameterFitTableViewModel, table.Grid);
            }

            if (parameterTable is LinearFitTableViewModel linearFitTableViewModel)
            {
                return AddLinearFitTable(linearFitTableViewModel, table.Grid);
            }

            // Reached only when the parameter table is neither handled type, including when it is
            // null, since a null fails both type tests.
            throw new ArgumentException("The parameter table object type passed in the view model is not handled.", nameof(viewModel));
        }

        /// <summary>
        /// Fills the grid with a curve-number column followed by the fit results Rhi, Rlo, A1, A2
        /// and Chi², one row per fitted curve.
        /// </summary>
        private static EvaluationExportResult AddFourParameterFitTable(FourParameterFitTableViewModel fourParameterFitTableViewModel, TableGrid tableGrid)
        {
            // The curve number uses NoDecimals because it is an index, while the fit values use
            // NoRounding to keep full precision.
            tableGrid.AddColumns(new[] {
                new TableColumn(TableColumnType.Number, NumberFormat.NoDecimals, "", "Calibration curve"),
                new TableColumn(TableColumnType.Number, NumberFormat.NoRounding, "", "Rhi"),
                new TableColumn(TableColumnType.Number, NumberFormat.NoRounding, "", "Rlo"),
                new TableColumn(TableColumnType.Number, NumberFormat.NoRounding, "", "A1"),
                new TableColumn(TableColumnType.Number, NumberFormat.NoRounding, "", "A2"),
                new TableColumn(TableColumnType.Number, NumberFormat.NoRounding, "", "Chi²") });

            foreach (var row in fourParameterFitTableViewModel.Rows)
            {
                // The row Id is the curve number, so it is unique only if the view model lists
                // each curve once.
                var tableRow = new TableRow { Id = row.CurveNumber };

                // Cells are positional, so their order here must match the column order above, or
                // values land under the wrong headings.
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.CurveNumber));
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.Parameters.Rhi));
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.Parameters.Rlo));
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.Parameters.A1));
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.Parameters.A2));
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.Parameters.Chi2));

                tableGrid.AddRow(tableRow);
            }

            // A freshly constructed result is returned, with no error details set.
            return new EvaluationExportResult();
        }

        /// <summary>
        /// Same pattern as the four-parameter layout, but with the columns Slope, Intercept and R².
        /// </summary>
        private static EvaluationExportResult AddLinearFitTable(LinearFitTableViewModel linearFitTableViewModel, TableGrid tableGrid)
        {
            tableGrid.AddColumns(new[] {
                new TableColumn(TableColumnType.Number, NumberFormat.NoDecimals, "", "Calibration curve"),
                new TableColumn(TableColumnType.Number, NumberFormat.NoRounding, "", "Slope"),
                new TableColumn(TableColumnType.Number, NumberFormat.NoRounding, "", "Intercept"),
                new TableColumn(TableColumnType.Number, NumberFormat.NoRounding, "", "R²") });

            foreach (var row in linearFitTableViewModel.Rows)
            {
                var tableRow = new TableRow { Id = row.CurveNumber };

                // Cell order must follow the column list: curve number, slope, intercept, R².
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.CurveNumber));
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.Parameters.Slope));
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.Parameters.Intercept));
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.Parameters.R2));

                tableGrid.AddRow(tableRow);
            }

            return new EvaluationExportResult();
        }
    }
}
