/*
 * Describes one report point: label, unit, baseline flag and color, five nullable response
 * statistics, and its start, center and end coordinates.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves
{
	public class ReportPoint
	{
		public string Label { get; set; }
		public string Unit { get; set; }
		/// <summary>
		/// The statistics serialize a missing value as a null string, while the coordinates below
		/// use DoubleBase64, whose Value cannot be null; only the reference itself may be.
		/// </summary>
		public NullableDoubleBase64 AbsoluteResponse { get; set; }
		public NullableDoubleBase64 RelativeResponse { get; set; }
		public NullableDoubleBase64 LinearRegressionStandardDeviation { get; set; }
		public NullableDoubleBase64 StandardDeviation { get; set; }
		public NullableDoubleBase64 Slope { get; set; }
		public bool IsBaseline { get; set; }
		public DoubleBase64 StartPointX { get; set; }
		public DoubleBase64 StartPointY { get; set; }
		public DoubleBase64 CenterPointX { get; set; }
		public DoubleBase64 CenterPointY { get; set; }
		public DoubleBase64 EndPointX { get; set; }
		public DoubleBase64 EndPointY { get; set; }
		public string ColorRgb { get; set; }
	}
}
