/*
 * Keeps the default, highlight and selection styles of a line and merges their change
 * notifications into one PropertyChanged event. Replacing a style through its setter subscribes a
 * handler to the new style and raises the event. Changes inside the highlight and selection styles
 * are only passed on. A change of type Visibility inside the default style also copies its
 * visibility to the other two, so hiding the line hides its highlight and selection looks as well.
 */
using System;

namespace Mimera.GALSATIX.Chart
{
    public class LineStyles : IElementStyles
    {
        #region Fields

        private IElementStyle defaultLineStyle;
        private IElementStyle lineHighlightStyle;
        private IElementStyle lineSelectionStyle;

        #endregion Fields

        #region Constructors

        public LineStyles()
        {
            // Set through the properties so that each default style gets its handler; the event
            // raised here has no listeners yet.
            this.DefaultStyle = Utility.CurveSelectionAndHighlightHelper.GetDefaultLineStyle();
            this.HighlightStyle = Utility.CurveSelectionAndHighlightHelper.GetDefaultLineHighlightStyle();
            this.SelectionStyle = Utility.CurveSelectionAndHighlightHelper.GetDefaultLineSelectionStyle();
        }

        public LineStyles(IElementStyles lineStyles)
        {
            // A null source leaves every style null. Otherwise new LineStyle objects are built, so
            // the handlers attach to this object's own instances.
            if (lineStyles != null)
            {
                this.DefaultStyle = new LineStyle(lineStyles.DefaultStyle);
                this.HighlightStyle = new LineStyle(lineStyles.HighlightStyle);
                this.SelectionStyle = new LineStyle(lineStyles.SelectionStyle);
            }
        }
        #endregion Constructors

        #region PublicEvents

        /// <summary>
        /// This event is raised when property value is changed.
        /// </summary>
        public event EventHandler PropertyChanged;

        #endregion PublicEvents

        #region PrivateMethods
        /// <summary>
        /// This method subscribes the change event on the default style property.
        /// </summary>
        /// <param name="sender">This object is event sender.</param>
        /// <param name="e">This object holds event information.</param>
        private void DefaultPropertyChanged(object sender, StyleChangedEventArgs e)
        {
            // Any other style type skips the copy and is only passed on below.
            if(e.StyleType == ElementStyleType.Visibility)
            {
                // Runs right to left through the properties: SelectionStyle takes the default's
                // visibility, then HighlightStyle takes that same value. Both styles must be
                // non-null.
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
        private void CurvePropertyChanged(object sender, EventArgs e)
        {
            // Same effect as RaisePropertyChanged, with empty EventArgs whichever style changed.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// This method notifies when the property is changed.
        /// </summary>
        private void RaisePropertyChanged()
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new EventArgs());
            }
        }

        #endregion PrivateMethods
        #region PublicProperties

        public IElementStyle DefaultStyle
        {
            get
            {
                return this.defaultLineStyle;
            }
            set
            {
                if (this.defaultLineStyle == value)
                {
                    return;
                }
                this.defaultLineStyle = value;
                // Uses DefaultPropertyChanged, which reads StyleChangedEventArgs, so the
                // visibility copy applies only to changes in the default style; the highlight and
                // selection styles use CurvePropertyChanged.
                this.DefaultStyle.PropertyChanged += this.DefaultPropertyChanged;
                this.RaisePropertyChanged();
            }
        }

        public IElementStyle HighlightStyle
        {
            get
            {
                return this.lineHighlightStyle;
            }
            set
            {
                // Setting the same instance again returns early, so the handler is attached only
                // once and no event is raised.
                if (this.lineHighlightStyle == value)
                {
                    return;
                }
                this.lineHighlightStyle = value;
                this.HighlightStyle.PropertyChanged += this.CurvePropertyChanged;
                this.RaisePropertyChanged();
            }
        }

        public IElementStyle SelectionStyle
        {
            get
            {
                return this.lineSelectionStyle;
            }
            set
            {
                if (this.lineSelectionStyle == value)
                {
                    return;
                }
                this.lineSelectionStyle = value;
                this.SelectionStyle.PropertyChanged += this.CurvePropertyChanged;
                this.RaisePropertyChanged();
            }
        }
        #endregion PublicProperties
    }
}
