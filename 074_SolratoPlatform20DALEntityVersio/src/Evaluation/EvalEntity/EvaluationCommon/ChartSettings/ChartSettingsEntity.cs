/*
 * Holds chart display options: legend placement, reference line, grid lines, autoscale,
 * logarithmic axes, manual axis limits and the selected colour-by name. The constructor sets some
 * defaults, and every other member starts at its type default.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings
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
		/// After construction both axes autoscale, all grid lines are off and the legend is hidden.
		/// The reference line is off and uses curve 0, both axes are linear and all manual scale
		/// limits are 0.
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
			// The float literal 1.0f widens exactly to the double value 1.0.
			ReferenceLineXValue = 1.0f;
		}
	}
}
