/*
 * Flags for optional plate operations; All has the same value as RectangleSelection.
 */
using System;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    [Flags]
    public enum ExtraPlateOperations
    {
        None = 1,
        RectangleSelection = 2,
        All = RectangleSelection
    }
}
