/*
 * Builds the concentration table for a report item from the dashboard table view model: one report
 * column per concentration column and one row per visible point, ordered by the table's current
 * column sorters. A failure while building the table as a whole returns a failed result carrying
 * the exception message. Each cell is guarded separately, so a failing value becomes a text cell
 * with its message and is logged while the rest of the row goes on. Concentration values keep
 * their number with a range symbol; other values are formatted by the column's value format type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Concentration
{
   internal static class ReportExportServiceConcentrationTable
   {
      internal static ReportDataExportResult AddTable(ReportEvaluationItemBase reportEvalItem, ConcentrationViewModel viewModel)
      {
         ReportDataExportResult reportDataExportResult = new ReportDataExportResult();

         try
         {
            // ToArray takes one snapshot of the columns, so the header pass and the cell pass use
            // the same set in the same order.
            var tableColumns = viewModel.DashboardTableViewModel.Table.ConcentrationColumns.ToArray();

            var concentrationReportTable = new ReportTable("Concentration table");
            concentrationReportTable.Grid.AddColumns(tableColumns.Select(CreateReportTableColumn));
            concentrationReportTable.Grid.AddRows(GetRows(viewModel, tableColumns));
            // Columns and rows are built before the table is added, so when an exception is thrown
            // earlier no partly built table is attached.
            reportEvalItem.Tables.Add(concentrationReportTable);
         }
         catch (Exception exception)
         {
            reportDataExportResult.IsSuccess = false;
            reportDataExportResult.ErrorDescription = "Failed to add concentration table";
            reportDataExportResult.ErrorDescriptionDetailed = exception.Message;
         }

         return reportDataExportResult;
      }

      /// <summary>
      /// Maps the column's value format type to a column type and number format through
      /// ReportTableColumnSettingsConverter and takes the headings from the column view model.
      /// </summary>
      private static ReportTableColumn CreateReportTableColumn(ConcentrationColumnViewModel concentrationColumn)
      {
         ReportTableColumnSettings columnSettings =
            ReportTableColumnSettingsConverter.ToReportDataColumnSettings(concentrationColumn.Model.Source.ValueFormatType);

         return new ReportTableColumn(columnSettings.ColumnType, columnSettings.NumberFormat, concentrationColumn.MajorHeadingText, concentrationColumn.MinorHeadingText);
      }

      private static IEnumerable<ReportTableRow> GetRows(ConcentrationViewModel viewModel, IReadOnlyCollection<ConcentrationColumnViewModel> concentrationColumns)
      {
         List<ReportTableRow> rows = new List<ReportTableRow>();
         // Only VisibleRows are exported, and SortPoints reorders them, so the report order
         // follows the table sorters.
         foreach (PointModel point in SortPoints(viewModel.DashboardTableViewModel.Table.VisibleRows.Select(row => row.Point), viewModel))
         {
            // The Id is the curve key as a string, so points with equal curve keys get equal Ids.
            ReportTableRow reportRow = new ReportTableRow {Id = point.CurveKey.AsString()};
            foreach (var concentrationColumn in concentrationColumns)
            {
               // Every column adds exactly one cell, even on failure, so each row's cell count
               // matches the column count.
               try
               {
                  IComparable value = GetValue(concentrationColumn, point);
                  ReportTableCellValue reportTableCellValue;
                  if (value is TableConcentrationValue tableConcentrationValue)
                  {
                     // Values that are out of range keep their number and get a range symbol.
                     // Equal-to and unavailable values get an empty symbol.
                     reportTableCellValue = new ReportTableCellValueDoubleWithSymbol(tableConcentrationValue.NumericValue(), ConvertToSymbol(tableConcentrationValue.ValueType));
                  }
                  else
                  {
                     // Values that aren't concentration values are formatted by the column's own
                     // value format type.
                     var valueFormatType = concentrationColumn.Model.Source.ValueFormatType;
                     reportTableCellValue = ReportExportServiceTableHelper.CreateCellValue(value, valueFormatType);
                  }
                  reportRow.AddCell(reportTableCellValue);
               }
               catch (Exception exception)
               {
                  // The exception message is shown as a Text cell in place of the value, and the
                  // exception is logged.
                  reportRow.AddCell(ReportExportServiceTableHelper.CreateCellValue(exception.Message, ValueFormatType.Text));
                  ExceptionManager.Instance.LogException(exception);
               }
            }

            rows.Add(reportRow);
         }

         return rows;
      }

      /// <summary>
      /// LessThan maps to "&lt;" and GreaterThan maps to "&gt;". Any other enum value
      /// throws, and that exception is caught per cell by the caller.
      /// </summary>
      private static string ConvertToSymbol(ConcentrationValueType valueType)
      {
         switch (valueType)
         {
            case ConcentrationValueType.EqualTo:
            case ConcentrationValueType.NotAvailable:
               return string.Empty;
            case ConcentrationValueType.LessThan:
               return "<";
            case ConcentrationValueType.GreaterThan:
               return ">";
            default:
               throw new ArgumentOutOfRangeException(nameof(valueType), valueType, null);
         }
      }

      /// <summary>
      /// Invokes the column's CellValueProvider on the point's curve; a TableCalibrationValue
      /// becomes its ToString text and a ControlDataModelType its display name, so both are
      /// returned as strings, and any other result comes back unchanged.
      /// </summary>
      private static IComparable GetValue(
          ConcentrationColumnViewModel concentrationColumn, 
          PointModel point)
      {
          var result = concentrationColumn.Model.CellValueProvider.Invoke(point.Curve);
          if (result is TableCalibrationValue value)
          {
              return value.ToString();
          }
          else if (result is ControlDataModelType controlDataModelType)
          {
              return EnumDisplayNames.ToDisplayName(controlDataModelType);
          }

          return result;
      }

      /// <summary>
      /// Wraps each point in a ConcentrationRowViewModel so the table's TableColumnSorters, through
      /// ComparerWrapper, can compare rows, then unwraps them back to points. OrderBy is a stable
      /// sort, so rows the comparer treats as equal keep their visible-row order.
      /// </summary>
      private static IEnumerable<PointModel> SortPoints(
         IEnumerable<PointModel> points,
         ConcentrationViewModel viewModel)
      {
         return points
            .Select(p => new ConcentrationRowViewModel(p))
            .OrderBy(c => c, new ComparerWrapper<ConcentrationRowViewModel>(viewModel.DashboardTableViewModel.Table.TableColumnSorters))
            .Select(p => p.Point);
      }
   }
}
