using System;
using System.Windows;
using System.Windows.Media;
using Microsoft.VisualBasic.CompilerServices;

namespace DipCheck
{
    /// <summary>
    /// Class for storing detector image curve selections
    /// </summary>
    public class CurveSelection : ICloneable
    {
        private bool _averaged;
        private int[] _range;
        private int[] _validRows;
        private Brush _color;
        private int _expectedNoOfMinima;

        /// <summary>
        /// All range, row and minima fields start at -1, which marks them as not yet set, and the
        /// color starts as black.
        /// </summary>
        public CurveSelection() :
            base()
        {
            _range = new int[] { -1, -1 };
            _validRows = new int[] { -1, -1 };
            _averaged = false;
            _range[0] = -1;
            _range[1] = -1;
            _validRows[0] = -1;
            _validRows[1] = -1;
            _color = Brushes.Black;
            _expectedNoOfMinima = -1;
        }

        /// <summary>
        /// Only the lower pixel is set, and the color comes from Global.GetColor for that index, so
        /// the same index always gets the same default color.
        /// </summary>
        public CurveSelection(int lowerIndex) : 
            this()
        {
            _range[0] = lowerIndex;
            _color = Global.GetColor(lowerIndex);
        }

        /// <summary>
        /// The chained constructor first picks the color from Global.GetColor, and then the given
        /// color replaces it.
        /// </summary>
        public CurveSelection(int lowerIndex, Brush color) :
            this(lowerIndex)
        {
            _color = color;
        }

        /// <summary>
        /// The pixel becomes Lower, while Upper stays -1 until it is set through the property.
        /// </summary>
        public CurveSelection(int pixel, int lowRow, int upperRow, Brush color, int expectedNoOfMinima) :
            this(pixel, color)
        {
            _validRows[0] = lowRow;
            _validRows[1] = upperRow;
            _expectedNoOfMinima = expectedNoOfMinima;
        }

        // Summary: Gets or sets a value indicating whether this instance is averaged.
        // Returns: True if this instance is averaged; otherwise, false.
        public bool Averaged
        {
            get { return _averaged; }
            set { _averaged = value; }
        }

        // Summary: Gets or sets the lower.
        // Returns: The lower.

        public int Lower
        {
            get
            {
                return _range[0];
            }
            set
            {
                _range[0] = value;
            }
        }

        // Summary: Gets or sets the upper.
        // Returns: The upper.

        public int Upper
        {
            get
            {
                return _range[1];
            }
            set
            {
                _range[1] = value;
            }
        }

        // Summary: Gets the lower row.
        // Returns: The lower row.

        public int LowerRow
        {
            get
            {
                return _validRows[0];
            }
        }

        // Summary: Gets the upper row.
        // Returns: The upper row.

        public int UpperRow
        {
            get
            {
                return _validRows[1];
            }
        }

        // Summary: Gets the expected no of minima.
        // Returns: The expected no of minima.

        public int ExpectedNoOfMinima
        {
            get
            {
                return _expectedNoOfMinima;
            }
        }

        // Summary: Gets or sets the color.
        // Returns: The color.

        public Brush Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }

        // Summary: Creates an exact copy of this object.
        // Returns: The System.CurveSelection object this method creates, cast as an object.

        public object Clone()
        {
            // A new instance is built so that changing Lower or Upper on the copy leaves this
            // instance unchanged, because each instance has its own range array.
            var curveSelection = new CurveSelection();
            curveSelection.Averaged = this.Averaged;
            curveSelection.Lower = this.Lower;
            curveSelection.Upper = this.Upper;
            curveSelection.Color = this.Color;
            curveSelection._validRows[0] = this._validRows[0];
            curveSelection._validRows[1] = this._validRows[1];
            curveSelection._expectedNoOfMinima = this._expectedNoOfMinima;
            return curveSelection;
        }

        // Summary: Returns a System.String that represents the current System.Object.
        // Returns: A System.String that represents the current System.Object.
        public override string ToString()
        {
            string str;
            // An averaged selection prints as a span, for example "12 - 40". Otherwise only the
            // lower pixel prints, for example "12".
            if (_averaged)
            {
                str = Conversions.ToString(_range[0]) + " - " + Conversions.ToString(_range[1]);
            }
            else
            {
                str = Conversions.ToString(_range[0]);
            }
            return str;
        }
    }
}
