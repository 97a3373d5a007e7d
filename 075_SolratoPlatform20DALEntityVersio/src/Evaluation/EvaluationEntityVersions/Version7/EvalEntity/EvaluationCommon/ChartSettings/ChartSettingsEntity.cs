/*
 * Chart display settings: legend placement, an optional reference line, grid lines, axis scaling,
 * logarithmic axes and a color-by choice name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.ChartSettings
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
        /// Defaults a new chart to automatic scaling on both axes, with all grid lines and the
        /// legend hidden. Members not set here keep language defaults: the reference line is off,
        /// both axes are linear, and the manual min and max scale bounds are all 0.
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
