/*
 * Holds the default, highlight and selection styles for labels and reports any change to them
 * through one PropertyChanged event. Each setter stores the new style, subscribes to its change
 * event and raises this object's event. The default style gets its own handler. When its
 * visibility changes, the highlight and selection styles receive the same visibility, so all three
 * states of a label show or hide together. Other changes to the default style are only passed on.
 */
using System;

namespace Mimera.GALSATIX.Chart
{
    public class LabelStyles
    {
        private LabelStyle defaultLabelStyle;
        private LabelStyle labelHighlightStyle;
        private LabelStyle labelSelectionStyle;

        public LabelStyles()
        {
            this.DefaultStyle = Utility.CurveSelectionAndHighlightHelper.GetDefaultLabelStyle();
            this.HighlightStyle = Utility.CurveSelectionAndHighlightHelper.GetDefaultLabelHighlightStyle();
            this.SelectionStyle = Utility.CurveSelectionAndHighlightHelper.GetDefaultLabelSelectionStyle();
        }

        public LabelStyles(LabelStyles labelStyles)
        {
            // A null source leaves all three styles null.
            if (labelStyles != null)
            {
                // New LabelStyle objects are built from the source's styles, so the copy
                // subscribes to its own instances.
                this.DefaultStyle = new LabelStyle(labelStyles.DefaultStyle);
                this.HighlightStyle = new LabelStyle(labelStyles.HighlightStyle);
                this.SelectionStyle = new LabelStyle(labelStyles.SelectionStyle);
            }
        }

        /// <summary>
        /// This property defines the default style.
        /// </summary>
        public LabelStyle DefaultStyle
        {
            get
            {
                return this.defaultLabelStyle;
            }

            set
            {
                if (this.defaultLabelStyle == value)
                {
                    return;
                }
                this.defaultLabelStyle = value;
                // The default style is wired to DefaultCurvePropertyChanged and not to
                // CurvePropertyChanged, so that its visibility changes can be pushed to the other
                // two styles.
                this.DefaultStyle.PropertyChanged += this.DefaultCurvePropertyChanged;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This property defines the highlight style.
        /// </summary>
        public LabelStyle HighlightStyle
        {
            get
            {
                return this.labelHighlightStyle;
            }

            set
            {
                if (this.labelHighlightStyle == value)
                {
                    return;
                }

                this.labelHighlightStyle = value;
                this.HighlightStyle.PropertyChanged += this.CurvePropertyChanged;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This property defines the selection style.
        /// </summary>
        public LabelStyle SelectionStyle
        {
            get
            {
                return this.labelSelectionStyle;
            }

            set
            {
                if (this.labelSelectionStyle == value)
                {
                    return;
                }

                this.labelSelectionStyle = value;
                this.SelectionStyle.PropertyChanged += this.CurvePropertyChanged;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This event is raised when property value is changed.
        /// </summary>
        public event EventHandler PropertyChanged;

        /// <summary>
        /// This method notifies the property is changed.
        /// </summary>
        private void RaisePropertyChanged()
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Writes straight to the highlight and selection fields, so both must already be set
        /// before the default style reports a visibility change.
        /// </summary>
        private void DefaultCurvePropertyChanged(object sender, StyleChangedEventArgs e)
        {
            if (e.StyleType == ElementStyleType.Visibility)
            {
                // Assignment runs right to left: the selection style takes the default's
                // visibility, then the highlight style takes that same value. For example, hiding
                // the default style hides all three.
                this.labelHighlightStyle.Visibility=this.labelSelectionStyle.Visibility=this.DefaultStyle.Visibility;
            }

            // Raised for every kind of change to the default style, whether or not it concerns
            // visibility.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new EventArgs());
            }
        }

        private void CurvePropertyChanged(object sender, EventArgs e)
        {
            this.RaisePropertyChanged();
        }
    }
}
