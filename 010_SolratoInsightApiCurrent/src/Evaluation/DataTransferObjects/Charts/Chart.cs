/*
 * Groups a chart's plotted curves, fitted curves and boundary lines with its Charts display
 * properties; the constructor creates all three lists and the display properties, so a new Chart
 * has no null members.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts
{
	public class Chart
	{
		public Chart()
		{
			Curves = new List<Curve>();
			FittedCurves = new List<Curve>();
			BoundaryLines = new List<ChartBoundary>();
			DisplayProperties = new DisplayProperties();
		}

		public List<Curve> Curves { get; set; }
		public List<Curve> FittedCurves { get; set; }
		public List<ChartBoundary> BoundaryLines { get; set; }
		public DisplayProperties DisplayProperties { get; set; }
	}
}
