using System;
using System.Linq;
using Solrato.Platform20.Common.Collections;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Common
{
    ///<summary>
    /// Represents a row in an Excel worksheet.
    /// Provides convenience addressing cells by a <see cref="CellLocation"/> instance.
    /// Keeps track of the Cell elements in the row for quick access.
    ///</summary>
    internal class SpreadsheetRow
    {
        /// <summary>
        /// Indexes the existing cells by reference so later lookups and inserts keep column order.
        /// Every existing cell must carry a CellReference.
        /// </summary>
        public SpreadsheetRow(Row row)
        {
            Row = row ?? throw new ArgumentNullException(nameof(row));
            Cells = new AddOnlyOrderedDictionary<CellLocation, Cell>();

            foreach (var cell in Row.Elements<Cell>())
            {
                Cells.Insert(new CellLocation(cell.CellReference.Value), cell);
            }
        }

        private Row Row { get; }
        private AddOnlyOrderedDictionary<CellLocation, Cell> Cells { get; }

        public Cell GetOrAddCell(CellLocation column)
        {
            if (Cells.TryGet(column, out var cell))
            {
                return cell;
            }

            // The new cell's reference, for example "C5", comes from the location, so a duplicate
            // cell for the same location is never created here.
            var newCell = new Cell { CellReference = column.ToString() };

            // If there is an element with a column number greater than this one,
            // this should go before that element to preserve order.
            // Otherwise, append this cell element to the end of the row.
            // Either way, keep the order intact.
            if (Cells.TryGetFirstKeyGreaterThan(column, out var greaterColumn))
            {
                // Spreadsheet readers expect the cells of a row in ascending column order, so the
                // new cell goes before the first larger column.
                var elementToInsertBefore = Cells[greaterColumn];
                Row.InsertBefore(newCell, elementToInsertBefore);
            }
            else
            {
                Row.Append(newCell);
            }

            Cells.Insert(column, newCell);
            return newCell;
        }
    }
}
