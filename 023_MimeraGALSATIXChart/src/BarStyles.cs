/*
 * Groups the default, highlight and selection styles for bars and turns any change in them into
 * one PropertyChanged event. Each style setter stores the new style, subscribes
 * CurvePropertyChanged to that style's own PropertyChanged, then raises this object's event.
 * Replacing a style and editing a style in place therefore reach the same listeners. The
 * parameterless constructor takes all three styles from the helper's defaults, and the other
 * constructor copies them from another IElementStyles.
 */
using System;

namespace Mimera.GALSATIX.Chart
{
    public class BarStyles : IElementStyles
    {
        private IElementStyle barHighlightStyle;
        private IElementStyle barSelectionStyle;
        private IElementStyle defaultBarStyle;

        public BarStyles()
        {
            this.DefaultStyle = Utility.CurveSelectionAndHighlightHelper.GetDefaultBarStyle();
            this.HighlightStyle = Utility.CurveSelectionAndHighlightHelper.GetDefaultBarHighlightStyle();
            this.SelectionStyle = Utility.CurveSelectionAndHighlightHelper.GetDefaultBarSelectionStyle();
        }

        public BarStyles(IElementStyles barStyles)
        {
            // With a null source all three styles stay null, and no handler is attached until each
            // property is set.
            if (barStyles != null)
            {
                // Each style is wrapped in a new BarStyle, so this object subscribes to its own
                // instances and not to the source's.
                this.DefaultStyle = new BarStyle(barStyles.DefaultStyle);
                this.HighlightStyle = new BarStyle(barStyles.HighlightStyle);
                this.SelectionStyle = new BarStyle(barStyles.SelectionStyle);
            }
        }

        public IElementStyle DefaultStyle
        {
            get
            {
                return this.defaultBarStyle;
            }

            set
            {
                // The comparison is on interface references, so it tests for the same instance;
                // setting that instance again returns early, which keeps the handler from being
                // attached twice and raises no event.
                if (this.defaultBarStyle == value)
                {
                    return;
                }

                this.defaultBarStyle = value;
                // Reads back through the property after the field is assigned, so the handler goes
                // on the new style; the value must not be null at this point.
                this.DefaultStyle.PropertyChanged += this.CurvePropertyChanged;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     This property defines the highlight style.
        /// </summary>
        public IElementStyle HighlightStyle
        {
            get
            {
                return this.barHighlightStyle;
            }

            set
            {
                if (this.barHighlightStyle == value)
                {
                    return;
                }

                this.barHighlightStyle = value;
                this.HighlightStyle.PropertyChanged += this.CurvePropertyChanged;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     This property defines the selection style.
        /// </summary>
        public IElementStyle SelectionStyle
        {
            get
            {
                return this.barSelectionStyle;
            }

            set
            {
                if (this.barSelectionStyle == value)
                {
                    return;
                }

                this.barSelectionStyle = value;
                this.SelectionStyle.PropertyChanged += this.CurvePropertyChanged;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     These are property changed event
        /// </summary>
        public event EventHandler PropertyChanged;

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

        #region PrivateMethods

        /// <summary>
        /// Shared by all three styles: a change inside any of them is raised again with empty
        /// EventArgs, so listeners learn that something changed but not which style.
        /// </summary>
        private void CurvePropertyChanged(object sender, EventArgs e)
        {
            this.RaisePropertyChanged();
        }

        #endregion
    }
}
