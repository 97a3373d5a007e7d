/*
 * Generic table layout whose columns are ITableShapeColumn<T> describing rows of type T, with
 * separate header and row heights.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation
{
    public class TableShape<T>
    {
        public int X { get; }
        public int Y { get; }
        public int HeaderHeight { get; }
        public int RowHeight { get; }
        public IEnumerable<ITableShapeColumn<T>> Columns { get; }
        public IEnumerable<T> Rows { get; }

        public TableShape(int x, int y, List<ITableShapeColumn<T>> columns, List<T> rows, int headerHeight, int rowHeight)
        {
            // X and Y are clamped to at least 1: x = 0 or -5 becomes 1, x = 7 stays 7; the heights
            // are not clamped.
            X = Math.Max(1, x);
            Y = Math.Max(1, y);
            Columns = columns;
            Rows = rows;
            HeaderHeight = headerHeight;
            RowHeight = rowHeight;
        }
    }
}
