/*
 * Chart appearance settings: legend placement, a reference line, grid lines, autoscaling,
 * logarithmic axes, explicit scale limits and a color-by name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.ChartSettings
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
        /// The scale limits are floats, while ReferenceLineXValue is a double.
        /// </summary>
        public float MinXScale { get; set; }

        public float MaxXScale { get; set; }

        public float MinYScale { get; set; }

        public float MaxYScale { get; set; }

        public string SelectedColorByName { get; set; }

        /// <summary>
        /// Turns on autoscaling for both axes, turns off all four grid line kinds and hides the
        /// legend. Every other property keeps its type default: the reference line is off, both
        /// axes are linear, the scale limits are 0 and SelectedColorByName is null.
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
