using System;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Holds the default, highlight and selection styles for point markers. Visibility follows the
    /// default style.
    /// </summary>
    public class PointStyles
    {
        private PointStyle defaultMarkerStyle;
        private PointStyle markerHighlightStyle;
        private PointStyle markerSelectionStyle;

        /// <summary>
        /// The default styles start hidden (false).
        /// </summary>
        public PointStyles()
        {
            // The order matters if the default style is changed later. Visibility syncing reads
            // HighlightStyle and SelectionStyle, so both must be set by then.
            this.DefaultStyle = Utility.CurveSelectionAndHighlightHelper.GetDefaultMarkerStyle(false);
            this.HighlightStyle = Utility.CurveSelectionAndHighlightHelper.GetDefaultPointHighlightStyle(false);
            this.SelectionStyle = Utility.CurveSelectionAndHighlightHelper.GetDefaultPointSelectionStyle(false);
        }

        /// <summary>
        ///     This constructor holds the certain marker styles object.
        /// </summary>
        /// <param name="markerStyles">This holds the marker styles.</param>
        public PointStyles(PointStyles markerStyles)
        {
            // Makes copies of the given styles. With null, every style stays null.
            if (markerStyles != null)
            {
                this.DefaultStyle = new PointStyle(markerStyles.DefaultStyle);
                this.HighlightStyle = new PointStyle(markerStyles.HighlightStyle);
                this.SelectionStyle = new PointStyle(markerStyles.SelectionStyle);
            }
        }

        /// <summary>
        /// All three default styles start with the given visibility.
        /// </summary>
        public PointStyles(bool defaultVisibility)
        {
            this.DefaultStyle = Utility.CurveSelectionAndHighlightHelper.GetDefaultMarkerStyle(defaultVisibility);
            this.HighlightStyle = Utility.CurveSelectionAndHighlightHelper.GetDefaultPointHighlightStyle(defaultVisibility);
            this.SelectionStyle = Utility.CurveSelectionAndHighlightHelper.GetDefaultPointSelectionStyle(defaultVisibility);
        }

        #region PrivateMethods

        /// <summary>
        /// This method subscribes the change event on the default style property.
        /// </summary>
        /// <param name="sender">This object is event sender.</param>
        /// <param name="e">This object holds event information.</param>
        private void DefaultMarkerPropertyChanged(object sender, StyleChangedEventArgs e)
        {
            // Only a change of the default style pushes its visibility to the highlight and
            // selection styles.
            if (e.StyleType == ElementStyleType.Visibility)
            {
                // The assignment runs right to left: selection first, then highlight, both taking
                // the default's value.
                this.HighlightStyle.Visibility = this.SelectionStyle.Visibility = this.DefaultStyle.Visibility;
            }
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// This method subscribes the change event on the style property.
        /// </summary>
        /// <param name="sender">This object is event sender.</param>
        /// <param name="e">This object holds event information.</param>
        private void MarkerPropertyChanged(object sender, StyleChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new EventArgs());
            }
        }
        #endregion

        #region Properties

        /// <summary>
        ///     This property defines the default style.
        /// </summary>
        public PointStyle DefaultStyle
        {
            get
            {
                return this.defaultMarkerStyle;
            }

            set
            {
                // Reassigning the same reference does nothing, which avoids a duplicate
                // subscription.
                if (this.defaultMarkerStyle == value)
                {
                    return;
                }

                this.defaultMarkerStyle = value;
                // The previous style is not unsubscribed, so it keeps notifying this set. A null
                // value throws here.
                this.DefaultStyle.PropertyChanged += this.DefaultMarkerPropertyChanged;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     This property defines the highlight style.
        /// </summary>
        public PointStyle HighlightStyle
        {
            get
            {
                return this.markerHighlightStyle;
            }

            set
            {
                if (this.markerHighlightStyle == value)
                {
                    return;
                }

                this.markerHighlightStyle = value;
                // The highlight and selection styles only pass changes on, without touching
                // visibility.
                this.HighlightStyle.PropertyChanged += this.MarkerPropertyChanged;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     This property defines the selection style.
        /// </summary>
        public PointStyle SelectionStyle
        {
            get
            {
                return this.markerSelectionStyle;
            }

            set
            {
                if (this.markerSelectionStyle == value)
                {
                    return;
                }

                this.markerSelectionStyle = value;
                this.SelectionStyle.PropertyChanged += this.MarkerPropertyChanged;
                this.RaisePropertyChanged();
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        ///     These are property changed event
        /// </summary>
        public event EventHandler PropertyChanged;
        #endregion

        /// <summary>
        ///     This method notifies the property is changed.
        /// </summary>
        private void RaisePropertyChanged()
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new EventArgs());
            }
        }
    }
}
