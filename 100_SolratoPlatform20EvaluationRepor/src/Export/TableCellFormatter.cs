/*
 * Turns a typed report table cell into display text for PDF reports and presentations. The value
 * is unwrapped by the cell's runtime type, and missing or blank values become an empty string.
 * Numeric cells go through ValueFormatter with a format chosen from the cell or the column, and a
 * symbol, if any, is prefixed to the result.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export
{
    public static class TableCellFormatter
    {
        /// <summary>
        /// Transform the cell into a presentable string. This may be used in both PDF reports and 
        /// presentations.
        /// </summary>
        /// <param name="cell"></param>
        public static string Format(ReportTableCellValue cell, ReportTableColumn column)
        {
            // Cells of an unrecognised type come back as "" and so leave the method as an empty
            // string below.
            var value = CellValue(cell);

            if (value == null)
            {
                return "";
            }

            // Whitespace-only text is treated like a missing value, so no symbol is prefixed to
            // it.
            if (value is string && string.IsNullOrWhiteSpace((string)value))
            {
                return "";
            }

            // A symbol-bearing double counts as numeric whatever the column type. Otherwise the
            // column must be a Number column, so a text cell in such a column is also sent to
            // ValueFormatter.
            if (IsCellNumeric(cell, column))
            {
                var valueFormatType = NumberFormat(cell, column.NumberFormat);
                return Symbol(cell) + ValueFormatter.Format(value, valueFormatType);
            }

            // Non-numeric values are converted by string concatenation; for cells without a symbol
            // the prefix is empty.
            return Symbol(cell) + value;
        }

        public static bool IsCellNumeric(ReportTableCellValue cell, ReportTableColumn column)
        {
            return (cell is ReportTableCellValueDoubleWithSymbol) || (column.ColumnType == ReportTableColumnType.Number);
        }

        private static ValueFormatType NumberFormat(ReportTableCellValue cell, ReportNumberFormat numberFormat)
        {
            if (cell is ReportTableCellValueDoubleWithSymbol)
            {
                // Symbol cells ignore the column's number format and always use the three-digit
                // format with symbol.
                return ValueFormatType.ThreeDigitsFixedPointOrScientificWithSymbol;
            }

            return EnumConverter.MapByName<ValueFormatType>(numberFormat);
        }

        private static string Symbol(ReportTableCellValue cell)
        {
            if (cell is ReportTableCellValueDoubleWithSymbol)
            {
                return ((ReportTableCellValueDoubleWithSymbol)cell).Symbol;
            }

            return "";
        }

        /// <summary>
        /// Tests each known cell subclass in turn. Int and double values come back boxed, which
        /// lets the null and string checks in Format handle every case through one object.
        /// </summary>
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
