/*
 * Shapes a vial can be drawn with; Ellipsis is the zero default.
 */
namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    public enum VialShape
    {
        Ellipsis = 0,
        Rectangle
    }
}
