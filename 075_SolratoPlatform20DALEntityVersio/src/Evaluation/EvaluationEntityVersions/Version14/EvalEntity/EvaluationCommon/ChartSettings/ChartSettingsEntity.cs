/*
 * Serializable chart settings covering legend placement, a reference line, grid lines, axis
 * scaling and limits, and a colour-by name. Its only logic is the constructor, which fixes the
 * state a new instance starts in.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ChartSettings
{
    [Serializable()]
    public class ChartSettingsEntity
    {
        /// <summary>
        /// A new instance auto-scales both axes, hides all grid lines and the legend, and places
        /// the reference line at x = 1.0. Members not set here keep CLR defaults: the reference
        /// line is not shown, its curve number is 0, neither axis is logarithmic, and all four
        /// manual scale limits are 0.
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

        public LegendPlacementLocationEnumDal LegendPlacementLocation { get; set; }
        public Boolean IsReferenceLineShown { get; set; }
        public int ReferenceLineCurveNumber { get; set; }
        public Double ReferenceLineXValue { get; set; }
        public Boolean IsMajorXGridLinesShown { get; set; }
        public Boolean IsMinorXGridLinesShown { get; set; }
        public Boolean IsMajorYGridLinesShown { get; set; }
        public Boolean IsMinorYGridLinesShown { get; set; }
        public Boolean IsXAutoScale { get; set; }
        public Boolean IsYAutoScale { get; set; }
        public Boolean IsXLogarithmic { get; set; }
        public Boolean IsYLogarithmic { get; set; }
        public float MinXScale { get; set; }
        public float MaxXScale { get; set; }
        public float MinYScale { get; set; }
        public float MaxYScale { get; set; }
        public String SelectedColorByName { get; set; }
    }
}
