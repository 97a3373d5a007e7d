/*
 * Holds chart-level display settings: type and key, the three axis settings, caption options,
 * report point and injection event visibility, the legend box and the thumbnail.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts
{
	public class DisplayProperties
	{
		/// <summary>
		/// Only the thumbnail and report point visibility get defaults; the axis settings,
		/// LegendBox and ChartType stay null until assigned.
		/// </summary>
		public DisplayProperties()
		{
			Thumbnail = new Thumbnail();
            // The enum is qualified with Charts because inside this class the bare name
            // ReportPointsVisibility binds to the property below.
            ReportPointsVisibility = EnumDataConverter.ToEnumData(Charts.ReportPointsVisibility.Hidden);
        }

		public EnumData ChartType { get; set; }
		public string ChartKey { get; set; }
		public bool IsUseAsThumbnailOnly { get; set; }
		public AxisSetting XAxisSetting { get; set; }
		public AxisSetting YAxisSetting { get; set; }
		public AxisSetting YRightAxisSetting { get; set; }
		public bool IsVisibleYRightAxis { get; set; }
		public string ChartCaption { get; set; }
		public bool IsVisibleChartCaption { get; set; }
		public string CustomChartCaption { get; set; }
		public bool IsVisibleCustomChartCaption { get; set; }
		public EnumData ReportPointsVisibility { get; set; }
		public bool IsVisibleInjectionEvents { get; set; }
		public LegendBox LegendBox { get; set; }
		public Thumbnail Thumbnail { get; set; }
		public string DataLabelContentSelection { get; set; }
	}
}
