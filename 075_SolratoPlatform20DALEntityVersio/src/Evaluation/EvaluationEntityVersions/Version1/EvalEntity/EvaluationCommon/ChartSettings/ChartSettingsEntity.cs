/*
 * Chart display settings stored with an evaluation: legend placement, an optional reference line,
 * toggles for major and minor grid lines, autoscale or logarithmic scaling for each axis with
 * manual minimum and maximum limits, and the name of a color-by choice. ColorByChoiceEntity pairs
 * one color-by option with its selection flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.ChartSettings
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
		/// After construction both axes are autoscaled, all four grid line kinds are hidden and the
		/// legend is hidden. The reference line and log flags stay false, the manual limits stay 0,
		/// and SelectedColorByName stays null.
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

	public class ColorByChoiceEntity
	{
		public bool IsSelected { get; set; }
		public ColorByChoiceType ColorByChoiceType { get; set; }
	}
}
