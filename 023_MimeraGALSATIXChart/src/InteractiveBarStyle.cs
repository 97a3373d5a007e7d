using System;
using Mimera.GALSATIX.Chart.Utility;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Represents a bar style for interactive styling.
    /// </summary>
    public class InteractiveBarStyle
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="InteractiveBarStyle"/> class.
        /// </summary>
        public InteractiveBarStyle()
        {
            LabelStyle = new LabelStyle();
            // The default constructor takes its styles from the helper; the copy constructor below
            // builds new style objects from the given ones.
            MarkerStyles = CurveSelectionAndHighlightHelper.GetMarkerStyle();
            BarStyles = CurveSelectionAndHighlightHelper.GetBarStyle();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractiveBarStyle"/> class based on given style.
        /// </summary>
        /// <param name="curveStyles">The curve styles.</param>
        /// <exception cref="ArgumentNullException">curveStyles is null.</exception>
        public InteractiveBarStyle(InteractiveBarStyle curveStyles)
        {
            if (curveStyles == null)
                throw new ArgumentNullException("curveStyles");

            // Bar, marker and label styles are copied through their copy constructors so the new
            // instance does not share them.
            BarStyles = new BarStyles(curveStyles.BarStyles);
            MarkerStyles = new PointStyles(curveStyles.MarkerStyles);
            LabelStyle = new LabelStyle(curveStyles.LabelStyle);
        }
        #endregion
        #region Public properties
        /// <summary>
        /// Gets or sets the label style.
        /// </summary>
        public LabelStyle LabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the bar styles.
        /// </summary>
        public BarStyles BarStyles { get; set; }

        /// <summary>
        /// Gets or sets the marker styles.
        /// </summary>
        public PointStyles MarkerStyles { get; set; }
        #endregion
    }
}
