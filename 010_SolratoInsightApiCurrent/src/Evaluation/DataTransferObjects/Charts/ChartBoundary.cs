/*
 * Describes a horizontal or vertical line drawn on a chart at a DoubleBase64 position, with a
 * color, a tooltip and a dash style.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts
{
	public class ChartBoundary
	{
		/// <summary>
		/// Defaults the dash style to solid; ToEnumData checks the enum type, so construction
		/// throws InvalidOperationException if that lookup does not find DashStyles.
		/// </summary>
		public ChartBoundary()
		{
			DashStyle = EnumDataConverter.ToEnumData(Curves.DashStyles.Solid);
		}

		public string ColorRgb { get; set; }
		public bool Horizontal { get; set; }
		public DoubleBase64 Position { get; set; }
		public string Tooltip { get; set; }
		public EnumData DashStyle { get; set; }
	}
}
