/*
 * Holds a non-null label placed at fixed integer X and Y coordinates on a rack.
 */
using System;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
    public sealed class RackText
    {
        public RackText(string text, int x, int y)
        {
            Text = text ?? throw new ArgumentNullException(nameof(text));
            X = x;
            Y = y;
        }

        public string Text { get; }
        public int X { get; }
        public int Y { get; }
    }
}
