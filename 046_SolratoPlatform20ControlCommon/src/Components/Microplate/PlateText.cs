/*
 * Pairs a label string with a WPF Point, and FromRackText builds one by copying a RackText's text
 * and its X and Y coordinates.
 */
using System.Windows;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
	public sealed class PlateText
	{
		public PlateText(string text, Point position)
		{
			Text = text;
			Position = position;
		}

		public string Text { get; }
		public Point Position { get; }

		public static PlateText FromRackText(RackText text)
		{
			return new PlateText(text.Text, new Point(text.X, text.Y));
		}
	}
}
