/*
 * Normalizes two drag corners into a rectangle: (5,1) and (2,4) give Left 2, Right 5, Top 4 and
 * Bottom 1.
 */
using System;

namespace Solrato.InstrumentTerminal.Plot
{
	public struct ZoomItem
	{
		public double Left { get; }
		public double Right { get; }
		public double Top { get; }
		public double Bottom { get; }
		public ZoomItem( double fromX, double fromY, double toX, double toY )
		{
			Left = Math.Min( fromX, toX );
			Right = Math.Max( fromX, toX );
			Top = Math.Max( fromY, toY );
			Bottom = Math.Min( fromY, toY );
		}
	}
}
