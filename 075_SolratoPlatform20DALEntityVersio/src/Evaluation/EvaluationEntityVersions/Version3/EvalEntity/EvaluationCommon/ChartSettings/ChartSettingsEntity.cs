#pragma warning disable 1591

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.ChartSettings
{
#pragma warning disable 618
	/// <summary>
	/// Settings for sensorgram or plot chart.
	/// </summary>
	public class ChartSettingsEntity
	{
		public LegendPlacementLocationEnumDal LegendPlacementLocation { get; set; }

		public bool IsReferenceLineShown { get; set; }
		/// <summary>
		/// Identifies the curve and the X position of the reference line, which is drawn only when
		/// IsReferenceLineShown is true.
		/// </summary>
		public int ReferenceLineCurveNumber { get; set; }
		public double ReferenceLineXValue { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether major x grid lines are to be shown in chart.
		/// </summary>
		public bool IsMajorXGridLinesShown { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether minor x grid lines are to be shown in chart.
		/// </summary>
		public bool IsMinorXGridLinesShown { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether major y grid lines are to be shown in chart.
		/// </summary>
		public bool IsMajorYGridLinesShown { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether minor y grid lines are to be shown in chart.
		/// </summary>
		public bool IsMinorYGridLinesShown { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether x axis is to be in autoscale mode.
		/// </summary>
		public bool IsXAutoScale { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether y axis is to be in autoscale mode.
		/// </summary>
		public bool IsYAutoScale { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether x axis is to be in logarithimic scale.
		/// </summary>
		public bool IsXLogarithmic { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether y axis is to be in logarithmic scale.
		/// </summary>
		public bool IsYLogarithmic { get; set; }

		/// <summary>
		/// Gets or sets minimum scale for X axis.
		/// Defined in seconds.
		/// </summary>
		public float MinXScale { get; set; }

		/// <summary>
		/// Gets or sets maximum scale for X axis.
		/// Defined in seconds.
		/// </summary>
		public float MaxXScale { get; set; }

		/// <summary>
		/// Gets or sets minimum scale for Y axis.
		/// </summary>
		public float MinYScale { get; set; }

		/// <summary>
		/// Gets or sets maximum scale for Y axis.
		/// </summary>
		public float MaxYScale { get; set; }

		/// <summary>
		/// Gets the name of selected color by. Is compared in a case insensitive manner within processing layer.
		/// </summary>
		/// <value>The name of selected color by.</value>
		public string SelectedColorByName { get; set; }

		/// <summary>
		/// Defaults: both axes autoscale, every grid line is hidden, and the legend is hidden.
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
#pragma warning restore 618
}
