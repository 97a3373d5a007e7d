using System;
using System.Collections;
using System.Text;

namespace DipCheck
{
    /// <summary>
	/// Utility class for displaying the detector rows
	/// </summary>
    /// <remarks>
    /// It will:
    /// 1. Clear all rows if you say "clear"
    /// 2. Clear all unused rows at the end of a page
    /// 3. If you update the same row number more than once. It doesn't discriminate which is done last.
    /// </remarks>
    internal class DetectorRowsDisplayer
    {
        private DetectorViewUserControl _detectorViewControl;
        private string _whiteData;
        private ArrayList _displayedRows;

        [CLSCompliant(false)]
        public DetectorRowsDisplayer(DetectorViewUserControl detectorViewControl)
        {
            _displayedRows = new ArrayList();
            _detectorViewControl = detectorViewControl;
            _whiteData = null;
        }

        // Summary: Clears the row.
        // Parameters:
        //   rowIndex: The row index.
        private void ClearRow(short rowIndex)
        {
            // The blank row string is built once and reused for every cleared row. It has one "-1"
            // per pixel separated by semicolons, so 4 pixels gives "-1;-1;-1;-1". With zero or one
            // pixel it is the single value "-1".
            if (_whiteData == null)
            {
                StringBuilder whiteDataStringBuilder = new StringBuilder("-1");
                int numberOfPixels = _detectorViewControl.NumberOfPixels;
                
                for (int i = 1; i <= numberOfPixels - 1; i++)
                {   
                    whiteDataStringBuilder.Append(";-1");
                }

                _whiteData = whiteDataStringBuilder.ToString();
            }
            // A logical row of -1 marks the display row as holding no detector row.
            _detectorViewControl.SetRowData(rowIndex, -1, _whiteData);
        }

        // Summary: Clears all rows.
        public void ClearAllRows()
        {
            // The checked cast throws OverflowException if the row count minus one does not fit in
            // a short. A row count of zero gives -1, so no rows are cleared.
            short numberOfRows = checked((short)(_detectorViewControl.NumberOfRows - 1));
            for (short rowIndex = 0; rowIndex <= numberOfRows; rowIndex = checked((short)(unchecked(rowIndex + 1))))
            {
                ClearRow(rowIndex);
            }
        }

        // Summary: Clear the specified dip settings.
        // Parameters:
        //   dipSettings: The dip settings.
        public void Clear(Settings dipSettings)
        {
            // This throws OverflowException if the settings exceed the short range. It resizes
            // the view and drops the cached blank row, but does not clear rows itself.
            _detectorViewControl.NumberOfRows = checked((short)dipSettings.LogicalRowMax);
            _detectorViewControl.NumberOfPixels = checked((short)dipSettings.Pixels);
            _whiteData = null;
        }

        // Summary: Displays the row.
        // Parameters:
        //   rowIndex: Index of the row. This is the index of the row in the detector display UI.
        //   row: The logical detector row
        //   rowData: The string[] containing the detector data
        public void DisplayRow(short rowIndex, short row, ref string rowData)
        {
            _detectorViewControl.SetRowData(rowIndex, row, rowData);
            // The boxed short is stored so that Contains in EndPage matches it. A value boxed as
            // int would not equal it.
            _displayedRows.Add(rowIndex);
        }

        // Summary: Displays the row.
        // Parameters:
        //   rowIndex: Index of the row. This is the index of the row in the detector display UI.
        //   row: The logical detector row
        //   rowData: The int[] containing the detector data
        public void DisplayRow(short rowIndex, short row, ref int[] rowData)
        {
            _detectorViewControl.SetRowData(rowIndex, row, rowData);
            _displayedRows.Add(rowIndex);
        }

        // Summary: Displays the new data.
        // Parameters:
        //   data: The data.
        public void DisplayNewData(ref int[,] data)
        {
            _detectorViewControl.SetAllData(data);
        }

        // Summary: Begins the page.
        public void BeginPage()
        {
            // This must be called before the DisplayRow calls of a page. Otherwise rows from the
            // previous page count as filled and are not blanked.
            _displayedRows.Clear();
        }

        // Summary: Ends the page.
        public void EndPage()
        {
            short numberOfRows = checked((short)(_detectorViewControl.NumberOfRows - 1));
            for (short rowIndex = 0; rowIndex <= numberOfRows; rowIndex = checked((short)(unchecked(rowIndex + 1))))
            {
                // Rows that were filled more than once on the page count just once here, and the
                // last SetRowData call for them is what stays on screen.
                if (!_displayedRows.Contains(rowIndex))
                {
                    ClearRow(rowIndex);
                }
            }
        }
    }
}
