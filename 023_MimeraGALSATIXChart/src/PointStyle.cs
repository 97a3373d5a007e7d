using System;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Contains information about the appearance of point.
    /// </summary>
    public class PointStyle : IElementStyle
    {
        #region Private Fields

        private Brush markerBrush;

        private Pen markerPen;

        private Size markerSize;

        private MarkerStyle markerstyle;

        private bool visibility;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PointStyle"/> class. This constructor will
        /// initialize marker visibility to true and size to width 6 and height 6. 
        /// The marker style is set to rectange and brush as red with a pen with dark red brush
        /// and thickness, 1.
        /// </summary>
        public PointStyle()
        {
            // Unlike LineStyle and LabelStyle, markers start visible, as 6x6 red rectangles with a
            // dark red outline.
            visibility = true;
            markerSize = new Size(6d, 6d);
            markerstyle = MarkerStyle.Rectangle;
            markerPen = new Pen(Brushes.DarkRed, 1);
            markerBrush = Brushes.Red;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointStyle" /> class.
        /// </summary>
        /// <param name="pointStyle">The point style.</param>
        public PointStyle(IElementStyle pointStyle)
        {
            // Anything that is not a PointStyle, including null, yields a style with all fields at
            // type defaults: invisible, zero size and no pen or brush.
            var marker = pointStyle as PointStyle;

            //If its not a valid point no need to copy.
            if (marker == null)
            {
                return;
            }

            visibility = marker.visibility;
            markerSize = marker.markerSize;
            markerstyle = marker.markerstyle;
            // Pen and brush are shared with the source, not cloned, so both styles draw with the
            // same objects.
            markerPen = marker.markerPen;
            markerBrush = marker.markerBrush;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event EventHandler<StyleChangedEventArgs> PropertyChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets or sets the marker size.
        /// </summary>
        public Size Size
        {
            get
            {
                return markerSize;
            }

            set
            {
                // Size is a value type, so equal width and height count as no change and raise no
                // event.
                if (value == markerSize)
                {
                    return;
                }
                markerSize = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the marker style.
        /// </summary>
        public MarkerStyle Style
        {
            get
            {
                return markerstyle;
            }

            set
            {
                if (value == markerstyle)
                {
                    return;
                }
                markerstyle = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the marker is visible or not.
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
                // Always raised, so a curve can drop its markers when they become hidden.
                RaiseVisibilityChanged();
            }
        }

        /// <summary>
        /// Gets or sets the marker pen.
        /// </summary>
        public Pen Pen
        {
            get
            {
                return markerPen;
            }

            set
            {
                if (object.Equals(value, markerPen))
                {
                    return;
                }
                markerPen = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the marker brush.
        /// </summary>
        public Brush Brush
        {
            get
            {
                return markerBrush;
            }

            set
            {
                if (object.Equals(value, markerBrush))
                {
                    return;
                }
                markerBrush = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Raises the property changed.
        /// </summary>
        private void RaisePropertyChanged()
        {
            // Edits to a hidden marker are silent; they are seen when it is next made visible and
            // redrawn.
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
        #endregion Properties
    }
}
