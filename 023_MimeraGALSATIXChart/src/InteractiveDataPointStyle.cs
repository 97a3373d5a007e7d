namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Represents a data point style for interactive styling.
    /// </summary>
    public class InteractiveDataPointStyle
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="InteractiveDataPointStyle"/> class.
        /// </summary>
        public InteractiveDataPointStyle()
        {
            // Each style starts as an empty instance so callers can set members without null
            // checks.
            LabelStyle = new LabelStyle();
            MarkerStyle = new PointStyle();
            MarkerHighlightStyle = new PointStyle();
            MarkerSelectionStyle = new PointStyle();
        }
        #endregion
        #region Public properties
        
        /// <summary>
        /// Gets or sets the label style.
        /// </summary>        
        public LabelStyle LabelStyle { get; set; }
        
        /// <summary>
        /// Gets or sets the marker style.
        /// </summary>
        public PointStyle MarkerStyle { get; set; }

        /// <summary>
        /// Gets or sets the marker highlight style.
        /// </summary>
        public PointStyle MarkerHighlightStyle { get; set; }

        /// <summary>
        /// Gets or sets the marker selection style.
        /// </summary>
        public PointStyle MarkerSelectionStyle { get; set; }
        #endregion
    }
}
