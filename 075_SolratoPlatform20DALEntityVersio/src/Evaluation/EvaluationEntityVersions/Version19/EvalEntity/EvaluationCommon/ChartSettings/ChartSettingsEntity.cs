/*
 * Stores one chart's legend, reference line, grid, axis scale and colour choice.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings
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

        /// <summary>
        /// Nothing here checks that MinXScale stays below MaxXScale, and likewise for the Y limits.
        /// </summary>
        public float MinXScale { get; set; }

        public float MaxXScale { get; set; }

        public float MinYScale { get; set; }

        public float MaxYScale { get; set; }

        public string SelectedColorByName { get; set; }

        /// <summary>
        /// Sets the defaults: both axes auto scaled, all four grid line kinds hidden, legend Hidden
        /// and the reference line at x = 1; everything else keeps its type default, so logarithmic
        /// axes are off, the scale limits and ReferenceLineCurveNumber are 0 and
        /// SelectedColorByName is null.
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
            ReferenceLineXValue = 1;
        }
    }
}
