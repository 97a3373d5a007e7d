/*
 * Holds display settings for a chart: legend placement, a reference line, grid lines, per-axis
 * auto-scaling and logarithmic scaling, manual scale limits and the name of the colour-by choice.
 * Only the constructor contains logic; it sets the defaults.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ChartSettingsEntity
    {
        #region Constructor

        /// <summary>
        /// Gives auto-scaled X and Y axes, no grid lines and a hidden legend. The reference line,
        /// the logarithmic flags and the four scale limits keep false or 0, so a new instance has
        /// MinXScale and MaxXScale both at 0.
        /// </summary>
        public ChartSettingsEntity()
        {
            IsYAutoScale = true;
            IsMajorXGridLinesShown = false;
            IsMinorXGridLinesShown = false;
            IsMajorYGridLinesShown = false;
            IsMinorYGridLinesShown = false;
            IsXAutoScale = true;
            IsYAutoScale = true;
            LegendPlacementLocation = LegendPlacementLocationEnumDal.Hidden;
        }

        #endregion Constructor

        #region Properties

        public LegendPlacementLocationEnumDal LegendPlacementLocation { get; set; }

        public bool IsReferenceLineShown { get; set; }

        public int ReferenceLineCurveNumber { get; set; }

        public double ReferenceLineXValue { get; set; }

        public bool IsMajorXGridLinesShown { get; set; }

        public bool IsMinorXGridLinesShown { get; set; }

        public bool IsMajorYGridLinesShown { get; set; }

        public bool IsMinorYGridLinesShown { get; set; }

        public bool IsXAutoScale { get; set; }

        public bool IsYAutoScale { get; set; }

        public bool IsXLogarithmic { get; set; }

        public bool IsYLogarithmic { get; set; }

        public float MinXScale { get; set; }

        public float MaxXScale { get; set; }

        public float MinYScale { get; set; }

        public float MaxYScale { get; set; }

        public string SelectedColorByName { get; set; }

        #endregion Properties
    }
}
