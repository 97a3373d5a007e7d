namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings
{
    /// <summary>
    /// Represents the entity for chart specific settings.
    /// </summary>
    public class ChartSettingsEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartSettingsEntity"/> class.
        /// </summary>
        public ChartSettingsEntity()
        {
            // These are the defaults for an instance created in code: both axes auto-scaled, all
            // gridlines hidden and the legend hidden. Properties not set here keep their type
            // defaults: linear axes, no reference line, reference curve number 0, zero scale
            // bounds and no color-by name.
            IsYAutoScale = true;
            IsMajorXGridLinesShown = false;
            IsMinorXGridLinesShown = false;
            IsMajorYGridLinesShown = false;
            IsMinorYGridLinesShown = false;
            // With auto-scale on, MinXScale, MaxXScale, MinYScale and MaxYScale stay at 0 until a
            // manual scale is chosen. Turning auto-scale off without setting them gives a
            // zero-width axis range.
            IsXAutoScale = true;
            IsYAutoScale = true;
            // The legend starts hidden rather than at the enum's first member, so a fresh chart
            // shows no legend.
            LegendPlacementLocation = LegendPlacementLocationEnumDal.Hidden;
            // The reference point defaults to x = 1 on curve 0. IsReferenceLineShown stays false,
            // so this value only takes effect once the line is switched on.
            ReferenceLineXValue = 1;
        }

        /// <summary>
        /// Gets or sets a value indicating the legend placement location.
        /// </summary>
        public LegendPlacementLocationEnumDal LegendPlacementLocation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the reference line is shown.
        /// </summary>
        public bool IsReferenceLineShown { get; set; }

        /// <summary>
        /// Gets or sets the number of the curve on which the reference point is calculated.
        /// </summary>
        public int ReferenceLineCurveNumber { get; set; }

        /// <summary>
        /// Gets or sets the x value of the reference point which is up to the calculation
        /// of the reference value.
        /// </summary>
        public double ReferenceLineXValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the major x axis gridlines should be displayed.
        /// </summary>
        public bool IsMajorXGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the minor x axis gridlines should be displayed.
        /// </summary>
        public bool IsMinorXGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the major y axis gridlines should be displayed.
        /// </summary>
        public bool IsMajorYGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the minor y axis gridlines should be displayed.
        /// </summary>
        public bool IsMinorYGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the scale of the x axis of the chart is automatically set or manually.
        /// </summary>
        public bool IsXAutoScale { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the scale of the y axis of the chart is automatically set or manually.
        /// </summary>
        public bool IsYAutoScale { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the x axis of the chart should use logarithmic scale.
        /// </summary>
        public bool IsXLogarithmic { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the y axis of the chart should use logarithmic scale.
        /// </summary>
        public bool IsYLogarithmic { get; set; }

        /// <summary>
        /// Gets or sets a the minimum value of the x axis of the chart scale.
        /// </summary>
        public float MinXScale { get; set; }

        /// <summary>
        /// Gets or sets a the maximum value of the x axis of the chart scale.
        /// </summary>
        public float MaxXScale { get; set; }

        /// <summary>
        /// Gets or sets a the minimum value of the y axis of the chart scale.
        /// </summary>
        public float MinYScale { get; set; }

        /// <summary>
        /// Gets or sets a the maximum value of the y axis of the chart scale.
        /// </summary>
        public float MaxYScale { get; set; }

        /// <summary>
        /// Gets or sets a the color by name.
        /// </summary>
        public string SelectedColorByName { get; set; }
    }
}
