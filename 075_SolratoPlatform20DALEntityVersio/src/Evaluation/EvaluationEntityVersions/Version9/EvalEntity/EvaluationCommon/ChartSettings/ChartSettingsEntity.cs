/*
 * Stores the display settings of one chart: legend placement, a reference line, grid lines, axis
 * scaling with limits, and the name of the colour-by choice.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.ChartSettings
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
        /// The scale limits are floats while ReferenceLineXValue is a double; nothing here checks
        /// that a minimum lies below its maximum.
        /// </summary>
        public float MinXScale { get; set; }

        public float MaxXScale { get; set; }

        public float MinYScale { get; set; }

        public float MaxYScale { get; set; }

        public string SelectedColorByName { get; set; }

        /// <summary>
        /// A new instance has both axes on auto-scale, all grid lines off and the legend hidden.
        /// Other members keep their type defaults: linear axes, reference line off, scale limits of
        /// 0, and SelectedColorByName null.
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
