/*
 * Holds per-curve display settings, separate from the Charts class of the same name: an RGB color,
 * a dash style that defaults to solid, and a legend key.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves
{
	public class DisplayProperties
	{
		public DisplayProperties()
		{
			DashStyle = EnumDataConverter.ToEnumData(DashStyles.Solid);
		}

		public string CurveColorRgb { get; set; }
		public EnumData DashStyle { get; set; }
		public int LegendKey { get; set; }
	}
}
