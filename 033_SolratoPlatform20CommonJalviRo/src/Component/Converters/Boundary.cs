/*
 * Enumerates four sides: left, right, top and bottom.
 */
namespace Solrato.Platform20.Common.JalviRo.Component.Converters {
    public enum Boundary {
        Left,
        Right,
        Top,
        Bottom
    }
}
