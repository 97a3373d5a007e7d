using System;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Contains Information about appearance of a <see cref="Line"/>
    /// </summary>
    public class LineStyle : IElementStyle
    {
        #region Private Fields

        // Brush object
        private Brush brush;

        // Determines if the start and end points are joined together
        private bool isClosed;

        // Determines if a line or curve is considered filled or not
        private bool isFilled;

        // Pen object
        private Pen pen;

        // Determines whether the line is visible or not
        private bool visibility;

        #endregion Private Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="LineStyle"/> class. This constructor
        /// initializes line style to be default visibility true, no brush
        /// and a pen with black color of thickness 1 and default style.
        /// </summary>
        public LineStyle()
        {
            // The default pen is shared by nobody else, but constructors below share the pen and
            // brush of their source instead of copying.
            this.visibility = true;
            this.pen = new Pen(Brushes.Black, 1);
            this.brush = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LineStyle"/> class.
        /// </summary>
        /// <param name="axisStyle">The axis style.</param>
        public LineStyle(IElementStyle axisStyle)
        {
            // Null is rejected here, while the PointStyle and LabelStyle copy constructors accept
            // it; callers should not rely on one behaviour across style types.
            if (axisStyle == null)
            {
                throw new ArgumentNullException("axisStyle");
            }

            this.visibility = axisStyle.Visibility;
            // Pen and brush are shared with the source style, so changing the source's Pen object
            // also changes this line.
            this.pen = axisStyle.Pen;
            this.brush = axisStyle.Brush;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LineStyle"/> class.
        /// </summary>
        /// <param name="tickStyle">The tick style.</param>
        public LineStyle(TickStyle tickStyle)
        {
            if (tickStyle == null)
            {
                throw new ArgumentNullException("tickStyle");
            }

            visibility = tickStyle.Visibility;
            pen = tickStyle.Pen;
            // A tick style carries no fill, so the brush is always null for lines built from it.
            brush = null;
        }

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event EventHandler<StyleChangedEventArgs> PropertyChanged;

        /// <summary>
        /// Gets or sets the value indicating if the start and end points of a line
        /// are connected.
        /// </summary>
        public bool IsClosed
        {
            get
            {
                return isClosed;
            }

            set
            {
                if (isClosed == value)
                {
                    return;
                }
                isClosed = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [this is filled].
        /// </summary>
        public bool IsFilled
        {
            get
            {
                return isFilled;
            }

            set
            {
                if (isFilled == value)
                {
                    return;
                }
                isFilled = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the pen object. This determines the look of the line.
        /// </summary>
        public Pen Pen
        {
            get
            {
                return pen;
            }

            set
            {
                // Reference or type equality only; a different Pen with the same colour and
                // thickness still raises the event.
                if (object.Equals(value, pen))
                {
                    return;
                }
                pen = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the brush.
        /// </summary>
        public Brush Brush
        {
            get
            {
                return brush;
            }

            set
            {
                if (object.Equals(value, brush))
                {
                    return;
                }
                brush = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the value indicating if the line is visible or not.
        /// </summary>
        public bool Visibility
        {
            get
            {
                return visibility;
            }

            set
            {
                if (value == visibility)
                {
                    return;
                }
                visibility = value;
                // Raised even when turning invisible, unlike RaisePropertyChanged, so the owner
                // learns that the line disappeared.
                RaiseVisibilityChanged();
            }
        }

        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        private void RaisePropertyChanged()
        {
            // While hidden, property edits raise nothing; the new values are only picked up on the
            // next full redraw after the line is shown again.
            if (PropertyChanged != null && visibility)
            {
                PropertyChanged(this, new StyleChangedEventArgs(ElementStyleType.Normal));
            }
        }

        private void RaiseVisibilityChanged()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new StyleChangedEventArgs(ElementStyleType.Visibility));
            }
        }
    }
}
