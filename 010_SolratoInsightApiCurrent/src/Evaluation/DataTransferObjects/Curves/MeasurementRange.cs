/*
 * Stores the start, center and end points of one measurement range, each coordinate a
 * DoubleBase64, so its exact bits survive serialization.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves
{
	public class MeasurementRange
	{
		public DoubleBase64 StartPointX { get; set; }
		public DoubleBase64 StartPointY { get; set; }
		public DoubleBase64 CenterPointX { get; set; }
		public DoubleBase64 CenterPointY { get; set; }
		public DoubleBase64 EndPointX { get; set; }
		public DoubleBase64 EndPointY { get; set; }
	}
}
