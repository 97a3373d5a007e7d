using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace DipCheck
{
    [DesignerGenerated()]
    public partial class DetectorViewUserControl : UserControl
    {

        //DetectorViewUserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer.
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            gridPanel = new Panel();
            bottomBar = new Panel();
            rightBar = new Panel();
            gridToolTip = new ToolTip(components);
            leftBar = new Panel();
            topBar = new Panel();
            SuspendLayout();
            // 
            // gridPanel
            // 
            gridPanel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            gridPanel.BackColor = Color.Transparent;
            gridPanel.Location = new Point(15, 15);
            gridPanel.Margin = new Padding(0);
            gridPanel.Name = "gridPanel";
            gridPanel.Size = new Size(720, 720);
            gridPanel.TabIndex = 0;
            // 
            // bottomBar
            // 
            bottomBar.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            bottomBar.BackColor = Color.Firebrick;
            bottomBar.Location = new Point(15, 735);
            bottomBar.Margin = new Padding(0);
            bottomBar.Name = "bottomBar";
            bottomBar.Size = new Size(720, 15);
            bottomBar.TabIndex = 1;
            // 
            // rightBar
            // 
            rightBar.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right);
            rightBar.BackColor = Color.Firebrick;
            rightBar.Location = new Point(735, 15);
            rightBar.Margin = new Padding(0);
            rightBar.Name = "rightBar";
            rightBar.Size = new Size(15, 720);
            rightBar.TabIndex = 2;
            // 
            // leftBar
            // 
            leftBar.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left);
            leftBar.BackColor = Color.Firebrick;
            leftBar.Location = new Point(0, 15);
            leftBar.Margin = new Padding(0);
            leftBar.Name = "leftBar";
            leftBar.Size = new Size(15, 720);
            leftBar.TabIndex = 3;
            // 
            // topBar
            // 
            topBar.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            topBar.BackColor = Color.Firebrick;
            topBar.Location = new Point(15, 0);
            topBar.Margin = new Padding(0);
            topBar.Name = "topBar";
            topBar.Size = new Size(720, 15);
            topBar.TabIndex = 2;
            // 
            // DetectorViewUserControl
            // 
            AutoScaleDimensions = new SizeF(9.0f, 20.0f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Black;
            Controls.Add(bottomBar);
            Controls.Add(topBar);
            Controls.Add(leftBar);
            Controls.Add(rightBar);
            Controls.Add(gridPanel);
            Margin = new Padding(4);
            Name = "DetectorViewUserControl";
            Size = new Size(750, 750);
            gridToolTip.SetToolTip(this, "This is the detector view User control");
            ResumeLayout(false);
        }

        internal virtual Panel gridPanel
        {
            get
            {
                return _gridPanel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField__gridPanel = _gridPanel;
                if (withEventsField__gridPanel is object)
                {
                    withEventsField__gridPanel.MouseUp -= gridPanel_MouseUp;
                    withEventsField__gridPanel.MouseMove -= gridPanel_MouseMove;
                    withEventsField__gridPanel.Paint -= gridPanel_Paint;
                    withEventsField__gridPanel.SizeChanged -= gridPanel_SizeChanged;
                }

                _gridPanel = value;
                if (_gridPanel is object)
                {
                    _gridPanel.MouseUp += gridPanel_MouseUp;
                    _gridPanel.MouseMove += gridPanel_MouseMove;
                    _gridPanel.Paint += gridPanel_Paint;
                    _gridPanel.SizeChanged += gridPanel_SizeChanged;
                }
            }
        }

        internal virtual Panel bottomBar
        {
            get
            {
                return _bottomBar;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField__bottomBar = _bottomBar;
                if (withEventsField__bottomBar is object)
                {
                    withEventsField__bottomBar.MouseUp -= top_and_bottomBar_MouseUp;
                }

                _bottomBar = value;
                if (_bottomBar is object)
                {
                    _bottomBar.MouseUp += top_and_bottomBar_MouseUp;
                }
            }
        }

        internal virtual Panel rightBar
        {
            get
            {
                return _rightBar;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField__rightBar = _rightBar;
                if (withEventsField__rightBar is object)
                {
                    withEventsField__rightBar.MouseUp -= left_and_rightBar_MouseUp;
                }

                _rightBar = value;
                if (_rightBar is object)
                {
                    _rightBar.MouseUp += left_and_rightBar_MouseUp;
                }
            }
        }

        internal virtual ToolTip gridToolTip
        {
            get
            {
                return _gridToolTip;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _gridToolTip = value;
            }
        }

        internal virtual Panel leftBar
        {
            get
            {
                return _leftBar;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField__leftBar = _leftBar;
                if (withEventsField__leftBar is object)
                {
                    withEventsField__leftBar.MouseUp -= left_and_rightBar_MouseUp;
                }

                _leftBar = value;
                if (_leftBar is object)
                {
                    _leftBar.MouseUp += left_and_rightBar_MouseUp;
                }
            }
        }

        internal virtual Panel topBar
        {
            get
            {
                return _topBar;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField__topBar = _topBar;
                if (withEventsField__topBar is object)
                {
                    withEventsField__topBar.MouseUp -= top_and_bottomBar_MouseUp;
                }

                _topBar = value;
                if (_topBar is object)
                {
                    _topBar.MouseUp += top_and_bottomBar_MouseUp;
                }
            }
        }

        private Panel _gridPanel;
        private Panel _bottomBar;
        private Panel _rightBar;
        private ToolTip _gridToolTip;
        private Panel _leftBar;
        private Panel _topBar;
        private short _noRows;          // Number of rows.
        private short _noPixels;            // Number of columns.
        private short _currentRow;         // Selected row.
        private short _currentPixel;       // Selected column.
        private bool _gridLines;        // Show grid lines or not.
        private bool _showProgressMark; // Show progress marks or not.
        private bool _showToolTip;      // Show tool tips or not.
        private int _lastReadRow;   // The number of the last updated detector row.
        private string _separator;      // The separator character to use when converting the (row,column)-matrix to a string.
        private short _spotWidth;          // Width of the pixel graphics in pixels of the horizontal graph.
        private short _spotHeight;         // Height of the pixel graphics in pixels of the vertical graph.
        private int[,] _Data;            // The data to display.
        private Brush[] _gridBrushes;   // The pallette to be used in the graphics
        private Bitmap _gridBitmap;     // The bitmap to be displayed in the dectector view panel.
        private bool _dataIsRead;       // True if data has been read, false otherwise.
        private int _lastMovePixel; // Last pixel number position when the mouse was moved in detector view control (only when control is pressed).
        private int _lastMoveRow;   // Last row number position when the mouse was moved in detector view control (only when control is pressed).
        private InstrumentHandler _instrumentHandler;
        private const int GRAPH_MARK_SIZE = 10; // the size in width or height in pixels of the graph mark.
        private const int PROGRESS_MARK_SIZE = 8; // the size of the progress mark.
        public const int MAX_SPOT_VALUE = 0xFFFF; // max value a spot can be.

        // Delegate for BarClick
        public delegate void BottomBarClickEventHandler(object sender, BarClickEventArgs e);

        // CellClick event
        public delegate void CellClickEventHandler(object sender, BarClickEventArgs e);

        // Delegate for RightBarClick
        public delegate void RightBarClickEventHandler(object sender, BarClickEventArgs e);

        // Delegatefor UpdateData
        public delegate void UpdateDataEventHandler(object sender, BarClickEventArgs e);

        private Settings _OpenSettings;

        private bool _adjustExposure;

        private int _minExposure;

        private int _maxExposure;

        public Settings OpenSettings
        {
            get
            {
                return _OpenSettings;
            }

            set
            {
                _OpenSettings = value;
            }
        }

        // Define properties
        public short NumberOfRows
        {
            get
            {
                return _noRows;
            }

            set
            {
                if (value != _noRows)
                {
                    _noRows = value;
                    // The array has one spare row and column beyond the counts (bounds 0.._noRows
                    // and 0.._noPixels). SetAllData copies up to index NumberOfRows and
                    // NumberOfPixels inclusive, so it relies on this spare slot. Replacing the
                    // array discards all loaded values.
                    _Data = new int[checked(_noRows + 1), checked(_noPixels + 1)];
                    // Must run after the count changes, because the spot size is the space left
                    // inside the bars divided by the count. For example, 720 px across 100 pixels
                    // gives a spot 7 px wide, and the control then shrinks to 7*100 plus the two
                    // bar widths.
                    ResizeToGetSameSpotSizes(Width, Height);
                    // Even while the other count is still -1 this is harmless: the row loop and
                    // the per-row fill are both guarded by positive counts.
                    UpdateGridBitmap();
                    Refresh();
                }
            }
        }

        public short NumberOfPixels
        {
            get
            {
                return _noPixels;
            }

            set
            {
                if (value != _noPixels)
                {
                    _noPixels = value;
                    _Data = new int[checked(_noRows + 1), checked(_noPixels + 1)];
                    ResizeToGetSameSpotSizes(Width, Height);
                    UpdateGridBitmap();
                    Refresh();
                }
            }
        }

        public short SelectedRow
        {
            get
            {
                return _currentRow;
            }

            set
            {
                _currentRow = value;
                // Selecting -1 clears the row mark without raising RightBarClick. The pixel setter
                // below always raises its event, even for -1.
                if (_currentRow >= 0)
                    // Raise RightBar click event
                    RightBarClick?.Invoke(this, new BarClickEventArgs(_currentRow, -1));
                // Refresh
                Refresh();
            }
        }

        public short SelectedPixel
        {
            get
            {
                return _currentPixel;
            }

            set
            {
                _currentPixel = value;
                // Raise BottomBar click
                BottomBarClick?.Invoke(this, new BarClickEventArgs(-1, _currentPixel));
                // Refresh
                Refresh();
            }
        }

        public bool UseGridLines
        {
            get
            {
                return _gridLines;
            }

            set
            {
                _gridLines = value;
                UpdateGridBitmap();
                Refresh();
            }
        }

        public bool ShowProgressMark
        {
            get
            {
                return _showProgressMark;
            }

            set
            {
                _showProgressMark = value;
            }
        }

        public bool ShowToolTip
        {
            get
            {
                return _showToolTip;
            }

            set
            {
                _showToolTip = value;
            }
        }

        public Image Bitmap
        {
            get
            {
                return _gridBitmap;
            }
        }

        public string Separator
        {
            get
            {
                return _separator;
            }

            set
            {
                _separator = value;
            }
        }
        // The colormap is used to convert the spot value to an index in the palette.
        public bool AdjustExposure
        {
            get
            {
                return _adjustExposure;
            }

            set
            {
                _adjustExposure = value;
                UpdateGridBitmap();
                Refresh();
            }
        }

        public int MinExposure
        {
            get
            {
                return _minExposure;
            }

            set
            {
                _minExposure = value;
                UpdateGridBitmap();
                Refresh();
            }
        }

        public int MaxExposure
        {
            get
            {
                return _maxExposure;
            }

            set
            {
                _maxExposure = value;
                UpdateGridBitmap();
                Refresh();
            }
        }
        // ***************************************************************************
        // *                             PUBLIC METHODS                              *
        // ***************************************************************************
        public string GetRowData(short rowNumber)
        {
            var Sb = new StringBuilder();

            // Make sure all data is defined and return a char sep string
            var loopTo = checked(_noPixels - 1);
            for (short j = 0, loopTo1 = (short)loopTo; j <= loopTo1; j++)
            {
                Sb.Append(_Data[rowNumber, j]);
                if (j < checked(_noPixels - 1))
                    Sb.Append(_separator);
            }
            return Sb.ToString();
        }

        public void SetInstrumentHandler(InstrumentHandler instrumentHandler)
        {
            _instrumentHandler = instrumentHandler;
        }

        public void ClearImage()
        {
            _Data = new int[checked(_noRows + 1), checked(_noPixels + 1)];
            UpdateGridBitmap();
            Refresh();
            // Raise BottomBarClick and RightBarClcik
            BottomBarClick?.Invoke(this, new BarClickEventArgs(-1, _currentPixel));
            RightBarClick?.Invoke(this, new BarClickEventArgs(_currentRow, -1));
            // Reset the progress mark and read state; the counts and the empty grid drawn above
            // are kept so new data can be written.
            _lastReadRow = -1;
            _dataIsRead = false;
        }

        public string[] GetRowDataArr(short rowNumber)
        {
            // Variables for stringbuilder
            var Sb = new StringBuilder();

            // Make sure all data is defined and return a char sep string
            var loopTo = checked(_noPixels - 1);
            for (short j = 0, loopTo1 = (short)loopTo; j <= loopTo1; j++)
            {
                Sb.Append(_Data[rowNumber, j]);
                if (j < checked(_noPixels - 1))
                    Sb.Append(_separator);
            }
            // Builds the joined text and splits it again, so only the first character of
            // _separator is used. A longer separator leaves its other characters in the parts.
            string[] s = Sb.ToString().Split(_separator[0]);
            return s;
        }

        public bool SetAllData(int[,] data)
        {
            _dataIsRead = true;
            bool validSpotDataWasPresent = false;

            // GetUpperBound gives the last valid index, and NumberOfRows is also a valid index
            // because the array has a spare row. A larger source matrix is cut to the control's
            // size; a smaller one leaves the remaining cells untouched.
            int maxMatrixRow = Math.Min(data.GetUpperBound(0), NumberOfRows);
            int maxMatrixColumn = Math.Min(data.GetUpperBound(1), NumberOfPixels);
            for (int rowNumber = 0, loopTo = maxMatrixRow; rowNumber <= loopTo; rowNumber++)
            {
                for (int column = 0, loopTo1 = maxMatrixColumn; column <= loopTo1; column++)
                {
                    _Data[rowNumber, column] = data[rowNumber, column];
                    // This is set for any copied cell, even -1, unlike SetRowData, which only
                    // counts values other than -1. It is false only if no cell was copied, which
                    // cannot happen here since both bounds are at least 0 for a non-empty array.
                    validSpotDataWasPresent = true;
                }
                UpdateGridBitmap(rowNumber);
            }

            // Raise BottomBarClick and RightBarClcik
            BottomBarClick?.Invoke(this, new BarClickEventArgs(-1, _currentPixel));
            if (_currentRow >= 0)
                RightBarClick?.Invoke(this, new BarClickEventArgs(_currentRow, -1));
            _gridPanel.Refresh();
            return validSpotDataWasPresent;
        }

        public bool SetRowData(short rowNumber, short row, int[] rowData)
        {
            _dataIsRead = true;
            bool validSpotDataWasPresent = false;

            var loopTo = checked(_noPixels - 1);
            for (short j = 0, loopTo1 = (short)loopTo; j <= loopTo1; j++)
            {
                int tempId = -1;
                // A shorter rowData leaves the missing columns as -1, which draws them in the last
                // palette colour.
                if (j < rowData.Length)
                    tempId = rowData[j];
                _Data[rowNumber, j] = tempId;
                if (tempId != -1)
                    validSpotDataWasPresent = true;
            }


            // Update some stuff and make sure the stuff is redrawn in the application
            _lastReadRow = rowNumber;
            UpdateGridBitmap(rowNumber);

            // Raise BottomBarClick and RightBarClcik
            BottomBarClick?.Invoke(this, new BarClickEventArgs(-1, _currentPixel));
            // UpdateData reports the row just written. The bar events before and after it
            // re-announce the current selection so listeners pick up the new values.
            UpdateData?.Invoke(this, new BarClickEventArgs(rowNumber, -1));
            if (_currentRow >= 0)
                RightBarClick?.Invoke(this, new BarClickEventArgs(_currentRow, -1));
            _gridPanel.Refresh();
            return validSpotDataWasPresent;
        }
        // The data to display, actually a string representation of the data.
        public bool SetRowData(short rowNumber, short row, string rowData)
        {
            // If there was no data, then create some
            int[] data = new int[checked(_noPixels + 1)];
            // An empty string does not mean "no data". Each spot is instead moved from its current
            // value by a random step of about ±5000 and held at no less than 1. For example, a
            // value of 3000 with Rnd() = 0.2 gives 3000 + ceil(-0.3 * 10000) = 0, which becomes 1.
            if (Operators.CompareString(rowData, "", false) != 0)
            {
                var dataArr = rowData.Split(Conversions.ToChar(_separator));
                var loopTo = checked(_noPixels - 1);
                for (int index, i = 0, loopTo1 = loopTo; i <= loopTo1; i++)
                {
                    if (i < dataArr.Length)
                    {
                        // Parsing uses invariant culture, so the result does not depend on the
                        // machine's locale. Text that is not an integer becomes -1, shown as an
                        // undefined spot.
                        if (int.TryParse(dataArr[i], System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out index))
                            data[i] = index;
                        else
                            data[i] = -1;
                    }
                    else
                        data[i] = -1;
                }
            }
            else
            {
                var loopTo2 = checked(_noPixels - 1);
                for (int i = 0, loopTo3 = loopTo2; i <= loopTo3; i++)
                    data[i] = Math.Max(1, checked(_Data[rowNumber, i] + (int)Math.Ceiling((VBMath.Rnd() - 0.5d) * 10000.0d)));
            }

            // Call the set row data method to set the data.
            return SetRowData(rowNumber, row, data);
        }

        // The data, ie matrix (column (pixel number), row) to be converted/sent to the desktop
        public string[] GetPixelData(short pixelNumber)
        {
            // Variables for stringbuilder
            var Sb = new StringBuilder();

            // Make sure all data is defined and return a char sep string
            var loopTo = checked(_noRows - 1);
            for (int j = 0, loopTo1 = loopTo; j <= loopTo1; j++)
            {
                Sb.Append(_Data[j, pixelNumber]);
                if (j < checked(_noRows - 1))
                    Sb.Append(_separator);
            }
            // Same round trip as GetRowDataArr. The result has _noRows entries, one per row of the
            // chosen column.
            string[] s = Sb.ToString().Split(_separator[0]);
            return s;
        }

        // Remove any pixel or row graph marks so the bottom and right bar is clean.
        public void RemoveGraphMarks()
        {
            // Clear marks
            _currentPixel = -1;
            _currentRow = -1;
        }

        public int CalculateControlHeightFromSpotHeight(int spotHeight)
        {
            // Count is at least 1 so a control with no rows (-1) still gets one spot of height.
            // For example, a spot 7 px high with 100 rows and two 10 px bars gives 720.
            return checked(spotHeight * Math.Max(1, (int)_noRows) + topBar.Height + bottomBar.Height);
        }

        public void ResizeToGetSameSpotSizes(int maxWidth, int maxHeight)
        {
            // Set the size
            UpdateSpotSize(maxWidth, maxHeight);
            int reqWidth = checked(_spotWidth * Math.Max(1, (int)_noPixels) + leftBar.Width + rightBar.Width);
            int reqHeight = CalculateControlHeightFromSpotHeight(_spotHeight);
            Size = new Size(reqWidth, reqHeight);
        }

        // Clear the control
        public void Clear()
        {
            // Remove any graph marks from the bar if any
            SelectedRow = -1;
            // Set through the properties, so both -1 events fire before the data is dropped.
            // Listeners see the cleared selection while the counts are still valid.
            SelectedPixel = -1;

            // Remove any progress mark
            _lastReadRow = -1;

            // Clear data
            _Data = null;
            _dataIsRead = false;

            // Reset numer of colums and rows.
            // This is done BEFORE the control is refreshed.
            _noPixels = -1;
            _noRows = -1;
        }

        // ***************************************************************************
        // *                             PRIVATE METHODS                             *
        // ***************************************************************************

        // Calculate detector spot size
        private void UpdateSpotSize(int maxWidth, int maxHeight)
        {
            // Integer spot sizes, never below 1 px, so a panel too small for the grid still draws
            // each spot. For example, (740 - 10 - 10) / 100 gives 7.2, which rounds down to 7.
            // With a count of 0 the division gives infinity and the checked cast throws.
            _spotWidth = checked((short)Math.Round(Math.Max(1d, Math.Floor((double)(maxWidth - leftBar.Width - rightBar.Width) / _noPixels))));
            _spotHeight = checked((short)Math.Round(Math.Max(1d, Math.Floor((double)(maxHeight - topBar.Height - bottomBar.Height) / _noRows))));
        }

        // *********************
        // Create a graph marks
        // *********************
        // Create a triangular polygon pointing at the center of the bar where parameter the offset is.
        private Point[] CreateHorizontalBarGraphMarkPolygon(int offset, bool topSide)
        {
            var pt = new Point[2 + 1];
            // Moves the triangle's tip from the spot's left edge to its centre. The base is 10 px
            // wide, spanning offset±5.
            offset = checked(offset + (int)Math.Round(_spotWidth / 2.0d));
            // On the top bar the tip sits near the bottom edge (y=9) and the base at y=0, so the
            // mark points down at the grid. On the bottom bar it points up.
            int point1y = topSide ? 9 : 1;
            int pointsY = topSide ? 0 : GRAPH_MARK_SIZE;
            pt[0] = new Point(offset, point1y);
            pt[1] = new Point(checked(offset - 5), pointsY);
            pt[2] = new Point(checked(offset + 5), pointsY);
            return pt;
        }

        private Point[] CreateVerticalBarGraphMarkPolygon(int offset, bool leftSide)
        {
            var pt = new Point[2 + 1];
            offset = checked(offset + (int)Math.Round(_spotHeight / 2.0d));
            int point1x = leftSide ? 9 : 1;
            int pointsX = leftSide ? 0 : GRAPH_MARK_SIZE;
            pt[0] = new Point(point1x, offset);
            pt[1] = new Point(pointsX, checked(offset - 5));
            pt[2] = new Point(pointsX, checked(offset + 5));
            return pt;
        }
        // Creates the rectangle to use for the progress mark
        private Rectangle CreateProgressMark(int offset)
        {
            var x = 2;
            // Centres the 8 px square on the row: half a spot down, minus half the mark size (4).
            var y = checked(offset + (int)Math.Round(_spotHeight / 2.0d) - 4);
            int width = PROGRESS_MARK_SIZE;
            int height = PROGRESS_MARK_SIZE;
            var ret = new Rectangle(x, y, width, height);
            return ret;
        }

        private void UpdateGridBitmap()
        {
            try
            {
                // If gpanel is zero high or wide, exit.
                if (gridPanel.Width > 0 && gridPanel.Height > 0)
                {
                    // A new bitmap replaces the old one each time, sized to the current panel, and
                    // every row is then redrawn from _Data.
                    _gridBitmap = new Bitmap(gridPanel.Width, gridPanel.Height);

                    // Update all rows
                    var loopTo = checked(_noRows - 1);
                    for (int rowNumber = 0, loopTo1 = loopTo; rowNumber <= loopTo1; rowNumber++)
                        UpdateGridBitmap(rowNumber);
                }
            }
            // Show exception message
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        // Update the bitmap to be shown in detector view
        // Matrix contains all data, beginning with last row (the last read from the detector).
        private void UpdateGridBitmap(int rowNumber)
        {
            // Relies on _gridBitmap already existing. UpdateGridBitmap() with no arguments creates
            // it, and the per-row calls from SetAllData and SetRowData reuse it.
            var tmpGraphics = Graphics.FromImage(_gridBitmap);

            // Calculate max.
            int maxVal = checked(_gridBrushes.GetLength(0) - 1);
            if (_noPixels > 0 && _noRows > 0 && _spotWidth > 0 && _spotHeight > 0)
            {
                // Iterate over all pixels and create pallette color indices
                {
                    var withBlock = tmpGraphics;
                    var loopTo = checked(_noPixels - 1);
                    for (int pixelNumber = 0; pixelNumber <= loopTo; pixelNumber++)
                    {
                        int currentPaletteIndex;

                        // Undefined spots get the last color in the palette.
                        if (_Data[rowNumber, pixelNumber] == -1)
                            currentPaletteIndex = maxVal;
                        else
                        {
                            // With exposure scaling, values below MinExposure go to black and
                            // values above MaxExposure go to the top colour. The window is kept at
                            // least 1 wide to avoid dividing by zero. For example, Min=1000,
                            // Max=3000 and a value of 2000 give 1000/2000*256 = 128.
                            if (AdjustExposure)
                            {
                                // Calculate value
                                currentPaletteIndex = _Data[rowNumber, pixelNumber];

                                // Normalize value
                                currentPaletteIndex = checked(currentPaletteIndex - MinExposure);
                                if (currentPaletteIndex < 0)
                                    currentPaletteIndex = 0;
                                int max = checked(MaxExposure - MinExposure);
                                if (max < 1)
                                    max = 1;
                                if (currentPaletteIndex > max)
                                    currentPaletteIndex = max;

                                // Normalize to fit the highes value in the color palette
                                currentPaletteIndex = checked((int)Math.Round(currentPaletteIndex / (double)max * (maxVal + 1)));
                            }
                            else
                                // Normalize to fit the palette
                                currentPaletteIndex = checked((int)Math.Round(_Data[rowNumber, pixelNumber] / 65535.0d * (maxVal + 1)));
                        }

                        // Use max color if above
                        if (currentPaletteIndex > maxVal)
                            currentPaletteIndex = maxVal;

                        // Fill pixel
                        checked
                        {
                            withBlock.FillRectangle(_gridBrushes[currentPaletteIndex], pixelNumber * _spotWidth, rowNumber * _spotHeight, _spotWidth, _spotHeight);
                        }
                    }
                }

                // Check if vertical lines should be drawn
                if (_gridLines)
                {

                    // Draw vertical grid lines
                    if (_spotWidth > 1)
                    {
                        var loopTo1 = checked(_noPixels);
                        for (int lineNumber = 0; lineNumber <= loopTo1; lineNumber++)
                            checked
                            {
                                tmpGraphics.DrawLine(Pens.Black, lineNumber * _spotWidth, rowNumber * _spotHeight, lineNumber * _spotWidth, rowNumber * _spotHeight + _spotHeight);
                            }
                    }

                    // Draw horizontal grid lines
                    if (_spotHeight > 1)
                    {
                        checked
                        {
                            tmpGraphics.DrawLine(Pens.Black, 0, rowNumber * _spotHeight, gridPanel.Width, rowNumber * _spotHeight);
                        }
                    }
                }
            }

            // Dispose of temporary graphics object
            tmpGraphics.Dispose();
        }

        public void ResizeChildControls()
        {
            // Header widths and margins
            leftBar.Location = new Point(0, GRAPH_MARK_SIZE);
            // Heights and widths subtract GRAPH_MARK_SIZE twice, which equals the two bar
            // thicknesses together.
            leftBar.Size = new Size(GRAPH_MARK_SIZE, checked(Height - GRAPH_MARK_SIZE - GRAPH_MARK_SIZE));
            rightBar.Location = new Point(checked(Width - GRAPH_MARK_SIZE), GRAPH_MARK_SIZE);
            rightBar.Size = new Size(GRAPH_MARK_SIZE, checked(Height - GRAPH_MARK_SIZE - GRAPH_MARK_SIZE));
            topBar.Location = new Point(GRAPH_MARK_SIZE, 0);
            topBar.Size = new Size(checked(Width - GRAPH_MARK_SIZE - GRAPH_MARK_SIZE), GRAPH_MARK_SIZE);
            bottomBar.Location = new Point(GRAPH_MARK_SIZE, checked(Height - GRAPH_MARK_SIZE));
            bottomBar.Size = new Size(checked(Width - GRAPH_MARK_SIZE - GRAPH_MARK_SIZE), GRAPH_MARK_SIZE);
            gridPanel.Location = new Point(GRAPH_MARK_SIZE, GRAPH_MARK_SIZE);
            gridPanel.Size = checked(new Size(Width - GRAPH_MARK_SIZE - GRAPH_MARK_SIZE, Height - GRAPH_MARK_SIZE - GRAPH_MARK_SIZE));
            Refresh();
        }

        // The event when a bottom bar was clicked
        public event BottomBarClickEventHandler BottomBarClick;

        // The cell click event
        public event CellClickEventHandler CellClick;

        // The right bar click event
        public event RightBarClickEventHandler RightBarClick;

        // The updatedata event
        public event UpdateDataEventHandler UpdateData;

        // Event handler for leftbar click
        private void left_and_rightBar_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Get the row number
                int rowNumber = (int)((double)e.Y / _spotHeight);
                _currentRow = checked((short)rowNumber);

                // Some unexpected errors might occur....
                if (_currentRow > _noRows)
                    _currentRow = _noRows;

                // Raise event
                RightBarClick?.Invoke(this, new BarClickEventArgs(_currentRow, -1));
                // Refresh to get rid of the progress marks
                Refresh();
            }
            // Show the message box
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        // An event raised when the bottom or top bar was clicked to select a pixel/spot graphic.
        private void top_and_bottomBar_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Get pixel number
                int currentPixel = (int)((double)e.X / _spotWidth);
                _currentPixel = checked((short)currentPixel);

                // Some unexpected errors might occur....
                if (_currentPixel > _noPixels)
                    _currentPixel = _noPixels;

                // Raise event
                BottomBarClick?.Invoke(this, new BarClickEventArgs(-1, _currentPixel));
                // Refresh to get rid of the progress marks
                Refresh();
            }
            // Show the message box
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        // An event raised when the detector view grid panel is clicked, with a cell selected as a result
        private void gridPanel_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Get the row number
                int rowNumber = (int)((double)e.Y / _spotHeight);
                _currentRow = checked((short)rowNumber);

                // Some unexpected errors might occur....
                if (_currentRow > _noRows)
                    _currentRow = _noRows;

                // Get pixel number
                int currentPixel = (int)((double)e.X / _spotWidth);
                _currentPixel = checked((short)currentPixel);

                // Some unexpected errors might occur....
                if (_currentPixel > _noPixels)
                    _currentPixel = _noPixels;

                // Raise event
                CellClick?.Invoke(this, new BarClickEventArgs(_currentRow, _currentPixel));
                Refresh();
            }
            // Show the message box
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        // Shows detector row, pixel and value of the spot under the mouse as a tool tip while the
        // control key is pressed, tool tips are on and data has been read.
        private void gridPanel_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (!_showToolTip || !_dataIsRead || (ModifierKeys & Keys.Control) != Keys.Control)
                {
                    _lastMovePixel = -1;
                    _lastMoveRow = -1;
                    gridToolTip.SetToolTip(gridPanel, "");
                    return;
                }

                int moveRow = (int)((double)e.Y / _spotHeight);
                int movePixel = (int)((double)e.X / _spotWidth);
                if ((moveRow == _lastMoveRow && movePixel == _lastMovePixel) || moveRow >= _noRows || movePixel >= _noPixels)
                    return;
                _lastMoveRow = moveRow;
                _lastMovePixel = movePixel;
                gridToolTip.SetToolTip(gridPanel, "Row: " + GetDetectorRow(moveRow + 1) + "  Pixel: " + (movePixel + 1) + "  Value: " + _Data[moveRow, movePixel]);
            }
            // Show the message box
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        // Converts a row position, in the window view, into the detector row number
        public short GetDetectorRow(int moveRow)
        {
            // Return -1 means no row could be found
            short detectorRow = -1;

            // Check if open settings object was used
            if (OpenSettings is object)
            {
                // Maps a displayed row to a detector row, assuming OpenSettings.AdRowWidth
                // detector rows per displayed row, counting from 1. For example, moveRow 3 with
                // AdRowWidth 4 gives (3-1)*4+1 = 9. The checked cast to short throws when the
                // result is above 32767.
                int detRow = checked((moveRow - 1) * OpenSettings.AdRowWidth + 1);
                detectorRow = checked((short)detRow);
            }
            else
            {
                // Otherwise ask the instrument handler
                if (_instrumentHandler is object)
                {
                    int detRow = _instrumentHandler.GetDetectorRow(moveRow);
                    detectorRow = checked((short)detRow);
                }
            }
            return detectorRow;
        }

        public MinMaxValue GetMinMaxResponse()
        {
            // Starts from cell [0,0], so it needs data with at least one row and pixel. Because of
            // the else-if, a cell that lowers min is not also tested against max; this is fine
            // since it was already compared first.
            int min = _Data[0, 0];
            int max = _Data[0, 0];
            var loopTo = checked(_noRows - 1);
            for (int i = 0, loopTo1 = loopTo; i <= loopTo1; i++)
            {
                var loopTo2 = checked(_noPixels - 1);
                for (int j = 0, loopTo3 = loopTo2; j <= loopTo3; j++)
                {
                    int current = _Data[i, j];
                    if (min > current)
                        min = current;
                    else if (max < current)
                        max = current;
                }
            }
            return new MinMaxValue(min, max);
        }

        /// <summary>
        /// The event raised when the panel is painted. Used to display the bit map.
        /// </summary>
        /// <remarks></remarks>
        private void gridPanel_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                var pg = e.Graphics;

                // First draw the grid bit map image
                var panelFigure = gridPanel.CreateGraphics();
                // Draws the prepared bitmap at 1:1. The drawing is not scaled to the panel, so a
                // bitmap of an older size only shows until SizeChanged rebuilds it.
                panelFigure.DrawImageUnscaled(_gridBitmap, 0, 0);
                panelFigure.Dispose();

                // Then draw the blue corners to the bars...
                var controlFigure = CreateGraphics();
                // Topleft
                controlFigure.FillRectangle(Brushes.Blue, 0, 0, GRAPH_MARK_SIZE, GRAPH_MARK_SIZE);
                // Bottomleft
                controlFigure.FillRectangle(Brushes.Blue, 0, checked(Height - GRAPH_MARK_SIZE), GRAPH_MARK_SIZE, GRAPH_MARK_SIZE);
                // Topright
                controlFigure.FillRectangle(Brushes.Blue, checked(Width - GRAPH_MARK_SIZE), 0, GRAPH_MARK_SIZE, GRAPH_MARK_SIZE);
                // BottomRight
                checked
                {
                    controlFigure.FillRectangle(Brushes.Blue, Width - GRAPH_MARK_SIZE, Height - GRAPH_MARK_SIZE, GRAPH_MARK_SIZE, GRAPH_MARK_SIZE);
                }

                // Dispose of graphics object
                controlFigure.Dispose();

                // Check if drawing should be done on the bars, ie if the values are valid
                if (_currentPixel >= 0)
                {
                    // Determine offset to pixel on bar
                    int off = checked((short)unchecked(_currentPixel * _spotWidth));

                    // Top bar - filled black triangle
                    topBar.Refresh();
                    var topGraphics = topBar.CreateGraphics();
                    topGraphics.FillPolygon(Brushes.Black, CreateHorizontalBarGraphMarkPolygon(off, true));
                    topGraphics.Dispose();

                    // Bottom bar - filled black triangle
                    bottomBar.Refresh();
                    var bottomGraphics = bottomBar.CreateGraphics();
                    bottomGraphics.FillPolygon(Brushes.Black, CreateHorizontalBarGraphMarkPolygon(off, false));
                    bottomGraphics.Dispose();
                }
                if (_currentRow >= 0)
                {
                    // Recalc offset
                    int off = checked((short)unchecked(_currentRow * _spotHeight));

                    // Left bar - filled black triangle
                    leftBar.Refresh();
                    var leftGraphics = leftBar.CreateGraphics();
                    leftGraphics.FillPolygon(Brushes.Black, CreateVerticalBarGraphMarkPolygon(off, true));
                    leftGraphics.Dispose();

                    // Right bar - filled black triangle
                    rightBar.Refresh();
                    var rightGraphics = rightBar.CreateGraphics();
                    rightGraphics.FillPolygon(Brushes.Black, CreateVerticalBarGraphMarkPolygon(off, false));
                    rightGraphics.Dispose();
                }

                // Also try to draw the progress mark if any
                if (_showProgressMark)
                {
                    // Draw a blue rectangle as a progress mark
                    var rightGraphics = rightBar.CreateGraphics();

                    int heightOffset = checked(_lastReadRow * _spotHeight);
                    rightGraphics.FillRectangle(Brushes.Blue, CreateProgressMark(heightOffset));

                    // Dispose right bar graphics object
                    rightGraphics.Dispose();
                }
            }
            // Show the message box
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        private void gridPanel_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // Update the bitmap
                UpdateGridBitmap();
            }
            // Show the message box
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        // Overrides the OnPaintBackground eventhandler to avoid flickering
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        // Resize child controls when the parent control size changes
        private void DetectorViewUserControl_Resize(object sender, EventArgs e)
        {
            ResizeChildControls();
        }

        public DetectorViewUserControl()
        {
            Resize += DetectorViewUserControl_Resize;

            // Initialize member variables
            _noRows = -1;
            _noPixels = -1;
            _lastReadRow = -1;
            // Palette of 256 gray brushes, index 0 black to 255 white. UpdateGridBitmap clamps
            // every index to 255, so this length sets the top of the palette, and the last entry
            // is also the colour for undefined (-1) spots.
            _gridBrushes = new Brush[checked(255 + 1)];
            _dataIsRead = false;
            _lastMovePixel = -1;
            _lastMoveRow = -1;
            _instrumentHandler = null;
            OpenSettings = null;
            // Exposure scaling starts on with the full spot range 0..MAX_SPOT_VALUE, so by default
            // a value maps the same as with scaling off.
            _adjustExposure = true;
            _minExposure = 0;
            _maxExposure = MAX_SPOT_VALUE;

            // This call is required by the Windows form designer
            InitializeComponent();

            // initial child resizing
            ResizeChildControls();
            // Keeps the grid panel above the bars where they overlap, since the bars' widths in
            // ResizeChildControls are sized with an extra 10 px subtracted.
            gridPanel.BringToFront();

            // Create 256 brushes all having different color levels of gray
            for (int i = 0, loopTo = checked(255); i <= loopTo; i++)
                _gridBrushes[i] = new SolidBrush(Color.FromArgb(i, i, i));
        }
    }
}
