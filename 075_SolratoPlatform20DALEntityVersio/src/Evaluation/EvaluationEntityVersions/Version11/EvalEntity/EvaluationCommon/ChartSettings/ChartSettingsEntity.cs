namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ChartSettingsEntity
    {
        /// <summary>
        /// New settings start with both axes auto-scaled, all grid lines off and the legend hidden.
        /// The reference line is off, and all scale limits are zero.
        /// </summary>
        public ChartSettingsEntity()
        {
            IsYAutoScale = true;
            IsMajorXGridLinesShown = false;
            IsMinorXGridLinesShown = false;
            IsMajorYGridLinesShown = false;
            IsMinorYGridLinesShown = false;

            // With auto-scale on, the Min and Max scale values below are not used. So their zero
            // defaults only matter once auto-scale is switched off.
            IsXAutoScale = true;
            IsYAutoScale = true;

            // The legend is hidden by default, so a chart shows no legend unless stored settings
            // say otherwise.
            LegendPlacementLocation = LegendPlacementLocationEnumDal.Hidden;
        }

        /// <summary>
        /// Gets or sets where to display legend
        /// </summary>
        public LegendPlacementLocationEnumDal LegendPlacementLocation { get; set; }

        /// <summary>
        /// Gets or sets whether a horizontal reference line crossing the curve should be shown
        /// </summary>
        public bool IsReferenceLineShown { get; set; }

        /// <summary>
        /// Gets or sets the curve number for a horizontal reference curve to render
        /// </summary>
        public int ReferenceLineCurveNumber { get; set; }

        /// <summary>
        /// Gets or sets the x-value for a horizontal reference curve to render
        /// </summary>
        public double ReferenceLineXValue { get; set; }

        /// <summary>
        /// Gets or sets whether major x grid lines should be shown
        /// </summary>
        public bool IsMajorXGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets whether the minor x grid lines should be shown
        /// </summary>
        public bool IsMinorXGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets whether the major y grid lines should be shown
        /// </summary>
        public bool IsMajorYGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets whether the minor y grid lines should be shown
        /// </summary>
        public bool IsMinorYGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets whether the x axis should use auto scale
        /// </summary>
        public bool IsXAutoScale { get; set; }

        /// <summary>
        /// Gets or sets whether the y axis should use auto scale
        /// </summary>
        public bool IsYAutoScale { get; set; }

        /// <summary>
        /// Gets or sets whether the x axis should have logarithmic scale
        /// </summary>
        public bool IsXLogarithmic { get; set; }

        /// <summary>
        /// Gets or sets whether the y axis should have logarithmic scale
        /// </summary>
        public bool IsYLogarithmic { get; set; }

        /// <summary>
        /// Gets or sets minimum flosen x scale value.
        /// </summary>
        /// <remarks>
        /// Is only used when IsXAutoScale is false.
        /// </remarks>
        public float MinXScale { get; set; }

        /// <summary>
        /// Gets or sets maximum flosen x scale value.
        /// </summary>
        /// <remarks>
        /// Is only used when IsXAutoScale is false.
        /// </remarks>
        public float MaxXScale { get; set; }

        /// <summary>
        /// Gets or sets minimum flosen y scale value.
        /// </summary>
        /// <remarks>
        /// Is only used when IsYAutoScale is false.
        /// </remarks>
        public float MinYScale { get; set; }

        /// <summary>
        /// Gets or sets maximum flosen y scale value.
        /// </summary>
        /// <remarks>
        /// Is only used when IsYAutoScale is false.
        /// </remarks>
        public float MaxYScale { get; set; }

        /// <summary>
        /// Gets or sets which color by option has been selected for coloring curves
        /// </summary>
        public string SelectedColorByName { get; set; }
    }
}
