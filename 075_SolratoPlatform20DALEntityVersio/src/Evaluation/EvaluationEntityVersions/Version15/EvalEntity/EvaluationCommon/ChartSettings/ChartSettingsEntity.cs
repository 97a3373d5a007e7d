/*
 * Stores one chart's display options: legend placement, an optional reference line, grid lines,
 * axis scaling and the color-by selection. The constructor sets the starting values. Every member
 * the constructor does not touch keeps its language default: false, zero or null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ChartSettingsEntity
    {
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

        /// <summary>
        /// After construction both axes auto-scale, all four grid-line kinds are hidden and the
        /// legend is hidden. Logarithmic axes are off, the manual scale limits are 0, and the
        /// reference line is off, with curve number 0 and x value 1.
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
            // The reference line starts at x = 1 rather than 0, so switching it on without
            // choosing a value draws it at 1.
            ReferenceLineXValue = 1;
        }
    }
}
