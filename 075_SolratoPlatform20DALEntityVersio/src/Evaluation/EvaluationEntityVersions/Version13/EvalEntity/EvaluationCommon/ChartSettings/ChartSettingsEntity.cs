/*
 * Holds chart display settings: legend placement, a reference line at an X value on a numbered
 * curve, grid-line visibility per axis, autoscale and logarithmic flags per axis, manual axis
 * limits and a colour-by name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ChartSettings
{
	public class ChartSettingsEntity
	{
		/// <summary>
		/// Sets the starting state of a new chart: both axes autoscaled, every grid line hidden and
		/// the legend Hidden. Members not set here keep their C# defaults. The reference line is
		/// therefore off, both axes are linear and every manual limit is 0.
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
		/// Manual limits start at 0, and nothing in this class keeps a minimum below its maximum.
		/// </summary>
		public float MinXScale { get; set; }

		public float MaxXScale { get; set; }

		public float MinYScale { get; set; }

		public float MaxYScale { get; set; }

	    public string SelectedColorByName { get; set; }
    }
}
