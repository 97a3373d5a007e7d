/*
 * Describes a plotted curve: its type and key, its X, Y and right-axis Y values, markers, a data
 * label, the Curves display properties and optional sensorgram details.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves
{
	public class Curve
	{
		/// <summary>
		/// X and Y start as empty lists; YRightValues, Markers and the property objects stay null.
		/// </summary>
		public Curve()
		{
			XValues = new DoubleArrayBase64(new List<double>());
			YValues = new DoubleArrayBase64(new List<double>());
		}

		public EnumData CurveType { get; set; }
		public string CurveKey { get; set; }

		public DoubleArrayBase64 XValues { get; set; }

		public DoubleArrayBase64 YValues { get; set; }
		public DoubleArrayBase64 YRightValues { get; set; }
		public List<string> Markers { get; set; }
		public string DataLabel { get; set; }
		public DisplayProperties DisplayProperties { get; set; }
		public SensorgramProperties SensorgramProperties { get; set; }
	}
}
