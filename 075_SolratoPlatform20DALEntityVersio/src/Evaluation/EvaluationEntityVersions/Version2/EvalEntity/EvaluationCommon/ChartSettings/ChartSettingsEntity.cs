namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ChartSettings
{
    /// <summary>
    /// This class defines the settings related to the charts.
    /// Default values are
    /// LegendPlacementLocation = LegendPlacementLocationEnum.Hidden
    /// IsReferenceLineShown = false;
    /// ReferenceLineCurveNumber = 0;
    /// ReferenceLineXValue = 0;
    /// IsMajorXGridLinesShown = false;  // equal to IsXGridLinesShown
    /// IsMinorXGridLinesShown = false;  // equal to IsXGridLinesShown
    /// IsMajorYGridLinesShown = false;      // equal to IsYGridLinesShown
    /// IsMinorYGridLinesShown = false;      // equal to IsYGridLinesShown
    /// IsXAutoScale = true;
    /// IsYAutoScale = true;
    /// IsXLogarithmic = false;
    /// IsYLogarithmic = false;
    /// MinXScale is min response
    /// MaxXScale is max response
    /// MinYScale is min concentration
    /// MaxYScale is max concentration
    /// </summary>
    public class ChartSettingsEntity
    {
        /// <summary>
        /// Sets the defaults. Properties not assigned here keep their type defaults, so
        /// ReferenceLineCurveNumber starts at 0, the reference line is hidden, both axes are linear
        /// and all scale bounds are 0.
        /// </summary>
        public ChartSettingsEntity()
        {
            IsYAutoScale = true;
            // Grid lines start hidden on both axes.
            IsMajorXGridLinesShown = false;
            IsMinorXGridLinesShown = false;
            IsMajorYGridLinesShown = false;
            IsMinorYGridLinesShown = false;
            // With auto-scale on, the Min and Max scale values are not the ones in effect until
            // auto-scale is turned off.
            IsXAutoScale = true;
            IsYAutoScale = true;
            // The legend starts hidden.
            LegendPlacementLocation = LegendPlacementLocationEnumDal.Hidden;
        }


        /// <summary>
        /// Gets or sets the legend placement location.
        /// </summary>
        /// <value>The legend placement location.</value>
        public LegendPlacementLocationEnumDal LegendPlacementLocation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is reference line shown.
        /// </summary>
        /// <value><c>true</c> if this instance is reference line shown; otherwise, <c>false</c>.</value>
        public bool IsReferenceLineShown { get; set; }

        /// <summary>
        /// Gets or sets the reference line curve number. A value of -1 indicates none.
        /// </summary>
        /// <value>The reference line curve number.</value>
        public int ReferenceLineCurveNumber { get; set; }

        /// <summary>
        /// Gets or sets the reference line X value.
        /// </summary>
        /// <value>The reference line X value.</value>
        public double ReferenceLineXValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is Major Xgrid lines shown.
        /// </summary>
        /// <value><c>true</c> if this instance is Xgrid lines shown; otherwise, <c>false</c>.</value>
        public bool IsMajorXGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is Minor Xgrid lines shown.
        /// </summary>
        /// <value><c>true</c> if this instance is  Xgrid lines shown; otherwise, <c>false</c>.</value>
        public bool IsMinorXGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is Major gridlines shown.
        /// </summary>
        /// <value><c>true</c> if this instance is gridlines shown; otherwise, <c>false</c>.</value>
        public bool IsMajorYGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is Minor gridlines shown.
        /// </summary>
        /// <value><c>true</c> if this instance is gridlines shown; otherwise, <c>false</c>.</value>
        public bool IsMinorYGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is X auto scale.
        /// </summary>
        /// <value><c>true</c> if this instance is X auto scale; otherwise, <c>false</c>.</value>
        public bool IsXAutoScale { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is Y auto scale.
        /// </summary>
        /// <value><c>true</c> if this instance is Y auto scale; otherwise, <c>false</c>.</value>
        public bool IsYAutoScale { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is X axis scaling logarithmic.
        /// </summary>
        /// <value><c>true</c> if this instance is X axis scaling logarithmic; otherwise, <c>false</c>.</value>
        public bool IsXLogarithmic { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is Y axis scaling logarithmic.
        /// </summary>
        /// <value><c>true</c> if this instance is Y axis scaling logarithmic; otherwise, <c>false</c>.</value>
        public bool IsYLogarithmic { get; set; }

        /// <summary>
        /// Gets or sets the min X scale in RU.
        /// </summary>
        public float MinXScale { get; set; }

        /// <summary>
        /// Gets or sets the max X scale in RU.
        /// </summary>
        public float MaxXScale { get; set; }

        /// <summary>
        /// Gets or sets the min Y scale expressed according to the scaling set in the evaluation workflow.
        /// </summary>
        public float MinYScale { get; set; }

        /// <summary>
        /// Gets or sets the max Y scale expressed according to the scaling set in the evaluation workflow.
        /// </summary>
        public float MaxYScale { get; set; }

        /// <summary>
        /// Gets or sets the name of the selected color by.
        /// </summary>
        /// <value>The name of the selected color by.</value>
        public string SelectedColorByName { get; set; }
    }
}
