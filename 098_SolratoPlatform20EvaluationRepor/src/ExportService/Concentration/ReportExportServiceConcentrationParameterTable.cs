/*
 * Builds the concentration parameter table for a report item: it creates an empty table, attaches
 * it to the item, then fills its grid according to the concrete type of the dashboard's parameter
 * table view model. A four-parameter fit gets a curve label column plus Rhi, Rlo, A1, A2 and Chi²
 * columns, and a linear fit gets the label plus Slope, Intercept and R². Each fit row becomes one
 * report row keyed by its curve number, with cells appended in column order.
 */
using System;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.FitParameters;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Concentration
{
   internal static class ReportExportServiceConcentrationParameterTable
   {
      /// <summary>
      /// The table is added to the item before the switch, so when the type is unhandled and
      /// ArgumentException is thrown, the item still holds an empty table named Concentration
      /// parameters.
      /// </summary>
      internal static ReportDataExportResult AddParameterTable(
         ReportEvaluationItemConcentration reportEvalItem,
         ConcentrationViewModel viewModel)
      {
         ReportTable reportTableParameter = new ReportTable("Concentration parameters");
         reportEvalItem.Tables.Add(reportTableParameter);

         // Type patterns are tried in order and never match null, so a null parameter table
         // reaches the default case and throws.
         switch (viewModel.DashboardParametersViewModel.ConcentrationParameterTable)
         {
            case FourParameterFitTableViewModel fourParameterFitTableViewModel:
                return AddFourParameterFitTable(fourParameterFitTableViewModel, reportTableParameter.Grid);

            case LinearFitTableViewModel linearFitTableViewModel:
               return AddLinearFitTable(linearFitTableViewModel, reportTableParameter.Grid);

            default:
                throw new ArgumentException(
                    "The parameter table object type passed in the view model is not handled.", 
                    nameof(viewModel));
         }
      }
      
      /// <summary>
      /// Declares six columns, then appends one row per fit row with six cells in the same order;
      /// adding or moving a column needs the matching change to the AddCell sequence.
      /// </summary>
      private static ReportDataExportResult AddFourParameterFitTable(
          FourParameterFitTableViewModel fourParameterFitTableViewModel,
          ReportTableGrid tableGrid)
      {
          // The label column is String with NotANumber format, the five values use
          // FourDigitsFixedPointOrScientific, and every major heading is empty, so only the minor
          // heading carries the name.
          tableGrid.AddColumns(
          new ReportTableColumn(
                    ReportTableColumnType.String,
                    ReportNumberFormat.NotANumber,
                    string.Empty,
                    "Calibration curve"),
          new ReportTableColumn(
                ReportTableColumnType.Number,
                    ReportNumberFormat.FourDigitsFixedPointOrScientific,
                string.Empty,
                "Rhi"),
          new ReportTableColumn(
                ReportTableColumnType.Number,
                ReportNumberFormat.FourDigitsFixedPointOrScientific,
                string.Empty,
                "Rlo"),
          new ReportTableColumn(
                ReportTableColumnType.Number,
                ReportNumberFormat.FourDigitsFixedPointOrScientific,
                string.Empty,
                "A1"),
          new ReportTableColumn(
                ReportTableColumnType.Number,
                ReportNumberFormat.FourDigitsFixedPointOrScientific,
                string.Empty,
                "A2"),
          new ReportTableColumn(
                ReportTableColumnType.Number,
                ReportNumberFormat.FourDigitsFixedPointOrScientific,
                string.Empty,
                "Chi²"));

        foreach (FitParameterRow parameterRow in fourParameterFitTableViewModel.Rows)
        {
            // CurveNumber is both the row Id and the text of the first cell.
            ReportTableRow parameterTableRow = new ReportTableRow {Id = parameterRow.CurveNumber};
            parameterTableRow.AddCell(new ReportTableCellValueText(parameterRow.CurveNumber));
            parameterTableRow.AddCell(new ReportTableCellValueDouble(parameterRow.Parameters.Rhi));
            parameterTableRow.AddCell(new ReportTableCellValueDouble(parameterRow.Parameters.Rlo));
            parameterTableRow.AddCell(new ReportTableCellValueDouble(parameterRow.Parameters.A1));
            parameterTableRow.AddCell(new ReportTableCellValueDouble(parameterRow.Parameters.A2));
            parameterTableRow.AddCell(new ReportTableCellValueDouble(parameterRow.Parameters.Chi2));

            tableGrid.AddRow(parameterTableRow);
        }

        // Returns a freshly built result; this method has no failure path of its own, so an
        // exception while reading rows reaches the caller.
        return new ReportDataExportResult();
        }

        /// <summary>
        /// Same layout as the four-parameter table but with three value columns, read as Slope,
        /// Intercept and R2 from the same FitParameterRow.Parameters object.
        /// </summary>
        private static ReportDataExportResult AddLinearFitTable(
            LinearFitTableViewModel linearFitTableViewModel,
      ReportTableGrid tableGrid)
      {
         tableGrid.AddColumns(
            new ReportTableColumn(
               ReportTableColumnType.String,
               ReportNumberFormat.NotANumber,
               string.Empty,
               "Calibration curve"),
            new ReportTableColumn(
               ReportTableColumnType.Number, 
               ReportNumberFormat.FourDigitsFixedPointOrScientific,
               string.Empty,
               "Slope"),
            new ReportTableColumn(
               ReportTableColumnType.Number,
               ReportNumberFormat.FourDigitsFixedPointOrScientific,
               string.Empty,
               "Intercept"),
            new ReportTableColumn(
               ReportTableColumnType.Number,
               ReportNumberFormat.FourDigitsFixedPointOrScientific,
               string.Empty,
               "R²"));

         // One row per fit row, with the label cell first and then the three values in column
         // order.
         foreach (FitParameterRow parameterRow in linearFitTableViewModel.Rows)
         {
            ReportTableRow parameterTableRow = new ReportTableRow {Id = parameterRow.CurveNumber};
            parameterTableRow.AddCell(new ReportTableCellValueText(parameterRow.CurveNumber));
            parameterTableRow.AddCell(new ReportTableCellValueDouble(parameterRow.Parameters.Slope));
            parameterTableRow.AddCell(new ReportTableCellValueDouble(parameterRow.Parameters.Intercept));
            parameterTableRow.AddCell(new ReportTableCellValueDouble(parameterRow.Parameters.R2));

            tableGrid.AddRow(parameterTableRow);
         }

         // As with the four-parameter table, the result is new and nothing here marks failure.
         return new ReportDataExportResult();
      }
   }
}
