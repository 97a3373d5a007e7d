/*
 * Records the largest width reported for each column index, growing the list with zeros as new
 * columns appear.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodRun
{
    internal class AdjustmentColumnWidths
    {
        public void SetColumnWidth(int columnIndex, int length)
        {
            while (columnIndex >= _columnWidths.Count)
            {
                _columnWidths.Add(0);
            }

            if (_columnWidths[columnIndex] < length)
            {
                _columnWidths[columnIndex] = length;
            }
        }
        public int GetColumnWidth(int columnIndex)
        {
            if (columnIndex >= _columnWidths.Count)
            {
                // A column never set reads as width 0, so it causes no padding.
                return 0;
            }

            return _columnWidths[columnIndex];
        }

        private List<int> _columnWidths = new List<int>();
    }
}
