/*
 * Stores chart display settings for legend placement, a reference line, grid lines, axis scaling
 * and color choice, with defaults set in the constructor.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.ChartSettings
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
        /// A new instance starts with both axes on auto scale, all four grid line flags off and the
        /// legend hidden. Properties not set here keep their type defaults: the reference line is
        /// off, its curve number is 0, both axes are linear, all four scale limits are 0 and
        /// SelectedColorByName is null.
        /// </summary>
        public ChartSettingsEntity()
        {
            this.IsYAutoScale = true;
            this.IsMajorXGridLinesShown = false;
            this.IsMinorXGridLinesShown = false;
            this.IsMajorYGridLinesShown = false;
            this.IsMinorYGridLinesShown = false;
            this.IsXAutoScale = true;
            this.IsYAutoScale = true;
            this.LegendPlacementLocation = LegendPlacementLocationEnumDal.Hidden;
        }
    }
}
