/*
 * Two ordering directions for positioning: ascending or descending.
 */
namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    public enum Direction { Ascending, Descending }
}
