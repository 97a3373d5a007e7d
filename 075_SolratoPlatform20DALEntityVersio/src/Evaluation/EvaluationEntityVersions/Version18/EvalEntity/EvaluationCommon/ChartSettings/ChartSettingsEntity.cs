/*
 * Holds the display settings of a chart: legend placement, an optional vertical reference line,
 * grid lines, per-axis auto-scaling, logarithmic axes, manual scale limits and the color-by
 * choice. Only the constructor holds logic; it sets defaults for a new chart.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ChartSettingsEntity
    {
        /// <summary>
        /// This property is not relevant for the Concentration chart
        /// </summary>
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

        /// <summary>
        /// This property is not relevant for the Concentration chart
        /// </summary>
        public bool IsXLogarithmic { get; set; }
        public bool IsYLogarithmic { get; set; }

        public float MinXScale { get; set; }
        public float MaxXScale { get; set; }
        public float MinYScale { get; set; }
        public float MaxYScale { get; set; }

        /// <summary>
        /// This property is not relevant for the Concentration chart
        /// </summary>
        public string SelectedColorByName { get; set; }

        /// <summary>
        /// Defaults: both axes auto-scaled, no grid lines, legend hidden, reference line at x =
        /// 1.0. Everything else keeps its type default, so the reference line is off, both axes are
        /// linear, every scale limit is 0 and SelectedColorByName is null.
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
            ReferenceLineXValue = 1.0;
        }
    }
}
