/*
 * Renders one report table cell as text. It extracts the raw value by cell type, turns null or
 * whitespace values into an empty string, formats numbers with the column's format or a fixed one,
 * and puts any symbol carried by the cell in front.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    public static class TableCellFormatter
    {
        public static string Format(ReportTableCellValue cell, ReportTableColumn column)
        {
            var value = CellValue(cell);
            if (value == null)
            {
                return "";
            }
            // Whitespace-only text becomes empty. This also covers unknown cell types, because
            // CellValue returns an empty string for them.
            var s = value as string;
            if (s != null && string.IsNullOrWhiteSpace(s))
            {
                return "";
            }
            // A cell counts as numeric either by its own type or by its column's type, so an int
            // in a Number column is formatted while the same int in another column is written with
            // its default ToString.
            if (IsCellNumeric(cell, column))
            {
                var numberFormat = NumberFormat(cell, column.NumberFormat);
                return Symbol(cell) + ValueFormatter.Format(value, numberFormat);
            }
            return Symbol(cell) + value;
        }

        public static bool IsCellNumeric(ReportTableCellValue cell, ReportTableColumn column)
        {
            return (cell is ReportTableCellValueDoubleWithSymbol) || column.ColumnType == ReportTableColumnType.Number;
        }

        private static ValueFormatType NumberFormat(ReportTableCellValue cell, ReportNumberFormat numberFormat)
        {
            // Doubles with a symbol ignore the column's number format and always use
            // ThreeDigitsFixedPointOrScientific; other cells map the column's ReportNumberFormat
            // onto ValueFormatType with EnumConverter.MapByName.
            if (cell is ReportTableCellValueDoubleWithSymbol)
            {
                return ValueFormatType.ThreeDigitsFixedPointOrScientific;
            }
            return EnumConverter.MapByName<ValueFormatType>(numberFormat);
        }

        private static string Symbol(ReportTableCellValue cell)
        {
            // Only doubles with a symbol contribute a prefix; every other cell type adds nothing.
            if (cell is ReportTableCellValueDoubleWithSymbol)
            {
                return ((ReportTableCellValueDoubleWithSymbol)cell).Symbol;
            }
            return "";
        }

        private static object CellValue(ReportTableCellValue cell)
        {
            if (cell is ReportTableCellValueInt)
            {
                return ((ReportTableCellValueInt)cell).Value;
            }
            if (cell is ReportTableCellValueDouble)
            {
                return ((ReportTableCellValueDouble)cell).Value;
            }
            if (cell is ReportTableCellValueDoubleWithSymbol)
            {
                return ((ReportTableCellValueDoubleWithSymbol)cell).Value;
            }
            if (cell is ReportTableCellValueText)
            {
                return ((ReportTableCellValueText)cell).Value;
            }
            return "";
        }
    }
}
