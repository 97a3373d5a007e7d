/*
 * Holds the persisted display settings of one chart: legend placement, an optional reference line,
 * grid lines, scaling mode and range per axis, and the name of the chosen coloring. Only the
 * constructor holds logic: it fixes the defaults that a newly created chart starts with.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.ChartSettings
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
        /// New charts start with auto-scaling on both axes, all four grid-line flags off and the
        /// legend hidden; the reference line, logarithmic axes, manual scale bounds (0) and color
        /// name (null) keep their type defaults.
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
    }
}
