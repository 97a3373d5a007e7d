namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ChartSettings
{
    /// <summary>
    /// Holding one line of the column settings.
    /// </summary>
    public class ChartSettingsEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartSettingsEntity"/> class.
        /// </summary>
        public ChartSettingsEntity()
        {
            // IsYAutoScale is assigned here and again below. The second assignment sets the same
            // value, so the result is still true.
            this.IsYAutoScale = true;

            // All four grid line flags start false, which is also their default value. They are
            // written out here so the starting state is clear.
            this.IsMajorXGridLinesShown = false;
            this.IsMinorXGridLinesShown = false;
            this.IsMajorYGridLinesShown = false;
            this.IsMinorYGridLinesShown = false;
            // With both axes on auto scale, the Min and Max scale values, which start at zero,
            // have no effect until auto scaling is switched off.
            this.IsXAutoScale = true;
            this.IsYAutoScale = true;

            // The legend starts hidden instead of at the enum's default value.
            this.LegendPlacementLocation = LegendPlacementLocationEnumDal.Hidden;

            // The reference line x starts at 1 and not 0. This value is only meaningful when
            // IsReferenceLineShown is set, and that flag starts false.
            this.ReferenceLineXValue = 1;
        }
        
        /// <summary>
        /// Gets or sets the placement location of the legend.
        /// </summary>
        /// <value>The legend placement.</value>
        public LegendPlacementLocationEnumDal LegendPlacementLocation { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether [is reference line shown].
        /// </summary>
        /// <value><c>true</c> if [is reference line shown]; otherwise, <c>false</c>.</value>
        public bool IsReferenceLineShown { get; set; }
        
        /// <summary>
        /// Gets or sets the reference line curve number.
        /// </summary>
        /// <value>The reference line curve number.</value>
        public int ReferenceLineCurveNumber { get; set; }

        /// <summary>
        /// Gets or sets the reference line x value.
        /// </summary>
        /// <value>The reference line x value.</value>
        public double ReferenceLineXValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is major X grid lines shown.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is major X grid lines shown; otherwise, <c>false</c>.
        /// </value>
        public bool IsMajorXGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is minor X grid lines shown.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is minor X grid lines shown; otherwise, <c>false</c>.
        /// </value>
        public bool IsMinorXGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is major Y grid lines shown.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is major Y grid lines shown; otherwise, <c>false</c>.
        /// </value>
        public bool IsMajorYGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is minor Y grid lines shown.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is minor Y grid lines shown; otherwise, <c>false</c>.
        /// </value>
        public bool IsMinorYGridLinesShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is X axis scaling auto.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is X axis scaling auto; otherwise, <c>false</c>.
        /// </value>
        public bool IsXAutoScale { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is Y axis scaling auto.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is Y axis scaling auto; otherwise, <c>false</c>.
        /// </value>
        public bool IsYAutoScale { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is x logarithmic.
        /// </summary>
        /// <value><c>true</c> if this instance is x logarithmic; otherwise, <c>false</c>.</value>
        public bool IsXLogarithmic { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is y logarithmic.
        /// </summary>
        /// <value><c>true</c> if this instance is y logarithmic; otherwise, <c>false</c>.</value>
        public bool IsYLogarithmic { get; set; }

        /// <summary>
        /// Gets or sets the min x scale.
        /// </summary>
        /// <value>The min x scale.</value>
        public float MinXScale { get; set; }

        /// <summary>
        /// Gets or sets the max x scale.
        /// </summary>
        /// <value>The max x scale.</value>
        public float MaxXScale { get; set; }

        /// <summary>
        /// Gets or sets the min y scale.
        /// </summary>
        /// <value>The min y scale.</value>
        public float MinYScale { get; set; }

        /// <summary>
        /// Gets or sets the max y scale.
        /// </summary>
        /// <value>The max y scale.</value>
        public float MaxYScale { get; set; }

        /// <summary>
        /// Gets or sets the name of the selected color by.
        /// </summary>
        /// <value>The name of the selected color by.</value>
        public string SelectedColorByName { get; set; }
    }
}
