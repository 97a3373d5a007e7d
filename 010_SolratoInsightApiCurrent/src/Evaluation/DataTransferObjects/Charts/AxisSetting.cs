/*
 * Describes one chart axis: its label and unit, grid-line, logarithmic and auto-scale flags, and a
 * scale mode and tick label format carried as EnumData.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts
{
	public class AxisSetting
	{
		public string Label { get; set; }
		public string Unit { get; set; }
		public bool IsMajorGridLinesShown { get; set; }
		public bool IsMinorGridLinesShown { get; set; }
		public bool IsLogarithmic { get; set; }
		public bool IsAutoScale { get; set; }
		public EnumData AxisScaleMode { get; set; }
		public EnumData TickLabelFormat { get; set; }
		/// <summary>
		/// The manual limits are DoubleBase64, so their exact bits survive serialization; there is
		/// no constructor, so they stay null until set.
		/// </summary>
		public DoubleBase64 MinimumManual { get; set; }
		public DoubleBase64 MaximumManual { get; set; }
	}
}
