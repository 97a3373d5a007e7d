using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Style settings of a bar curve.
    /// </summary> 
    public class BarStyle : IElementStyle
    {
        #region Fields

        private Brush brush;

        private Pen pen;

        private bool visibility;

        private bool leftBorderVisibility;

        private bool rightBorderVisibility;

        private bool topBorderVisibility;

        private bool bottomBorderVisibility;

        #endregion Fields

        #region Constructors

        public BarStyle()
        {
            visibility = true;
            leftBorderVisibility = true;
            rightBorderVisibility = true;
            topBorderVisibility = true;
            bottomBorderVisibility = true;
            // Default look: a 1-unit black outline and an orange-red to white gradient at 45
            // degrees.
            pen = new Pen(Brushes.Black, 1);
            brush = new LinearGradientBrush(Colors.OrangeRed, Colors.White, 45);
        }

        /// <summary>
        /// Only visibility, pen and brush are copied, plus the border flags when the source is a
        /// BarStyle. A null source leaves every field at its default.
        /// </summary>
        public BarStyle(IElementStyle barStyles)
        {
            if (barStyles != null)
            {
                visibility = barStyles.Visibility;
                pen = barStyles.Pen;
                brush = barStyles.Brush;
                BarStyle source = barStyles as BarStyle;
                if (source != null)
                {
                    leftBorderVisibility = source.LeftBorderVisibility;
                    rightBorderVisibility = source.RightBorderVisibility;
                    topBorderVisibility = source.TopBorderVisibility;
                    bottomBorderVisibility = source.BottomBorderVisibility;
                }
            }
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Property Changed
        /// </summary>
        public event System.EventHandler<StyleChangedEventArgs> PropertyChanged;

        #endregion Events

        #region Public Properties

        /// <summary>
        /// Pen of bar , provides value for outer view.
        /// </summary>
        public Pen Pen
        {
            get
            {
                return pen;
            }
            set
            {
                // Object.Equals here tests reference or type-defined equality, so assigning the
                // same instance raises no event.
                if (System.Object.Equals(value, this.pen))
                {
                    return;
                }

                this.pen = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Brush of bar , provides value for inner view.
        /// </summary>
        public Brush Brush
        {
            get
            {
                return brush;
            }
            set
            {
                if (System.Object.Equals(value, brush))
                {
                    return;
                }

                brush = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Visibility of bar.
        /// </summary>
        public bool Visibility
        {
            get
            {
                return visibility;
            }
            set
            {
                if (value != visibility)
                {
                    visibility = value;
                    RaiseVisibilityChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show left vertical line of Bar Curve
        /// </summary>
        public bool LeftBorderVisibility
        {
            get
            {
                return leftBorderVisibility;
            }
            // Border flags raise no change event, so a chart does not redraw when they change.
            set
            {
                leftBorderVisibility = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to show right vertical line of Bar Curve
        /// </summary>
        public bool RightBorderVisibility
        {
            get
            {
                return rightBorderVisibility;
            }
            set
            {
                rightBorderVisibility = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to show top horizontal line of Bar Curve
        /// </summary>
        public bool TopBorderVisibility
        {
            get
            {
                return topBorderVisibility;
            }
            set
            {
                topBorderVisibility = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to show bottom horizontal line of Bar Curve
        /// </summary>
        public bool BottomBorderVisibility
        {
            get
            {
                return bottomBorderVisibility;
            }
            set
            {
                bottomBorderVisibility = value;
            }
        }

        #endregion Public Properties

        #region Private Method

        private void RaisePropertyChanged()
        {
            // Appearance changes are not announced while the bar is hidden. Visibility changes are
            // always announced, so the curve refreshes once it is shown again.
            if (PropertyChanged != null && visibility)
            {
                PropertyChanged.Invoke(this, new StyleChangedEventArgs(ElementStyleType.Normal));
            }
        }

        private void RaiseVisibilityChanged()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new StyleChangedEventArgs(ElementStyleType.Visibility));
            }
        }

        #endregion Private Method
    }
}
