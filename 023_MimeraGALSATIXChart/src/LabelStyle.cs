/*
 * Holds the appearance settings of a text label: text, typeface, font size, brush, orientation,
 * placement, angle, visibility and margin. Each public setter stores a value only when it differs
 * from the current one, then notifies PropertyChanged subscribers. Ordinary changes raise a Normal
 * event only while the label is visible. A Visibility change always raises a Visibility event.
 * Margin is a plain auto-property and never notifies. The copy constructor takes every setting
 * from another instance and shares its Brush and Typeface objects rather than cloning them.
 */
using System;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Defines Label Styles.
    /// </summary>
    public class LabelStyle
    {
        #region Private Fields

        private double fontSize;

        private Brush labelBrush;

        private LabelOrientationAngle labelOrientation;

        private LabelPlacementPosition labelPlacement;

        private Typeface labelTypeFace;

        private double orientationAngle;

        private string text;

        /// <summary>
        /// Besides showing or hiding the label, this flag gates RaisePropertyChanged, so while it
        /// is false no Normal events are sent.
        /// </summary>
        private bool visibility;

        #endregion Private Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="LabelStyle" /> class.
        /// </summary>
        public LabelStyle()
        {
            // These go through the setters, but no handler can be subscribed during construction,
            // so no event fires here.
            this.LabelOrientation = LabelOrientationAngle.Horizontal;
            this.LabelPlacement = LabelPlacementPosition.Top;
            this.LabelBrush = Brushes.Black;
            this.OrientationAngle = 0;
            // False is already the field default, so the setter returns early; a new label starts
            // hidden and Text stays null.
            this.Visibility = false;
            this.FontSize = 11;
            // Ten device-independent units on every side; there is no public setter for it, so
            // only assembly code can change it.
            Margin = new System.Windows.Thickness(10);
            this.LabelTypeface =
                new Typeface(
                    new FontFamily("Verdana"),
                    System.Windows.FontStyles.Normal,
                    System.Windows.FontWeights.Normal,
                    System.Windows.FontStretches.Normal);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabelStyle" /> class.
        /// </summary>
        /// <param name="label">The label.</param>
        public LabelStyle(LabelStyle label)
        {
            // With a null source nothing is copied: text, brush and typeface stay null, font size
            // and angle stay 0, visibility is false, Margin is all zeros, and the enum fields keep
            // their zero value.
            if (label != null)
            {
                this.LabelOrientation = label.LabelOrientation;
                this.LabelPlacement = label.LabelPlacement;
                // Reads the backing field directly, which gives the same value as the LabelBrush
                // getter.
                this.LabelBrush = label.labelBrush;
                this.OrientationAngle = label.OrientationAngle;
                this.Visibility = label.Visibility;
                this.FontSize = label.FontSize;
                this.Margin = label.Margin;
                this.Text = label.Text;
                this.LabelTypeface = label.LabelTypeface;
            }
        }

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event EventHandler<StyleChangedEventArgs> PropertyChanged;

        /// <summary>
        /// Gets or sets the Label Orientation.
        /// </summary>
        public LabelOrientationAngle LabelOrientation
        {
            get
            {
                return this.labelOrientation;
            }

            set
            {
                if (this.labelOrientation != value)
                {
                    this.labelOrientation = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the LabelPlacement.
        /// </summary>
        public LabelPlacementPosition LabelPlacement
        {
            get
            {
                return this.labelPlacement;
            }

            set
            {
                if (this.labelPlacement != value)
                {
                    this.labelPlacement = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the orientation angle.
        /// </summary>
        public double OrientationAngle
        {
            get
            {
                return this.orientationAngle;
            }

            set
            {
                if (this.orientationAngle != value)
                {
                    this.orientationAngle = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Plain auto-property with no change check and no event, so changing it alone does not
        /// notify listeners.
        /// </summary>
        internal System.Windows.Thickness Margin { get; set; }

        /// <summary>
        /// Gets or sets the Text.
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                if (this.text != value)
                {
                    this.text = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the label type face.
        /// </summary>
        public Typeface LabelTypeface
        {
            get
            {
                return this.labelTypeFace;
            }
            set
            {
                // object.Equals also covers null on either side, so assigning null twice raises
                // only one event.
                if (object.Equals(this.labelTypeFace, value))
                {
                    return;
                }
                this.labelTypeFace = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the visibility.
        /// </summary>
        public bool Visibility
        {
            get
            {
                return this.visibility;
            }
            set
            {
                // Only a real change passes this check, and then the event fires whether the label
                // is being shown or hidden.
                if (this.visibility == value)
                {
                    return;
                }
                this.visibility = value;
                this.RaiseVisibilityChanged();
            }
        }

        /// <summary>
        /// Gets or sets the LabelBrush.
        /// </summary>
        public Brush LabelBrush
        {
            get
            {
                return this.labelBrush;
            }
            set
            {
                if (object.Equals(this.labelBrush, value))
                {
                    return;
                }
                this.labelBrush = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        public double FontSize
        {
            get
            {
                return this.fontSize;
            }
            set
            {
                if (this.fontSize == value)
                {
                    return;
                }
                this.fontSize = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        private void RaisePropertyChanged()
        {
            // Changes made while the label is hidden are dropped with no event. When it is shown
            // again, the Visibility event is the only notice, so handlers must re-read every
            // property at that point.
            if (this.PropertyChanged != null && this.visibility)
            {
                this.PropertyChanged(this, new StyleChangedEventArgs(ElementStyleType.Normal));
            }
        }

        /// <summary>
        /// Sent regardless of the visibility flag, so listeners always learn when the label is
        /// shown or hidden.
        /// </summary>
        private void RaiseVisibilityChanged()
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new StyleChangedEventArgs(ElementStyleType.Visibility));
            }
        }
    }
}
