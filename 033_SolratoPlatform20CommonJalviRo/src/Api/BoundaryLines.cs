/*
 * Converts boundary lines to CurveDataBounds. A vertical line fixes X at its Position and a
 * horizontal line fixes Y. The other axis is left empty (+∞ min, −∞ max), so a union ignores it,
 * and no lines at all give NoBounds.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.JalviRo.Api
{
	public static class BoundaryLines
	{
		public static CurveDataBounds DataBounds(this IChartBoundary line)
		{
			if (!line.Horizontal)
			{
				return new CurveDataBounds(line.Position, double.PositiveInfinity, line.Position, double.NegativeInfinity);
			}
			return new CurveDataBounds(double.PositiveInfinity, line.Position, double.NegativeInfinity, line.Position);
		}

		public static CurveDataBounds DataBounds(this IEnumerable<IChartBoundary> lines)
		{
			return CurveDataBounds.Union(lines.Select(line => DataBounds(line)));
		}
	}
}
