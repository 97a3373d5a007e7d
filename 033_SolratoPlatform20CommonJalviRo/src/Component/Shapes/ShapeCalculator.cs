/*
 * Grows a shape dimension by one unit when selected; for example, radius 3 becomes 4 and stroke
 * width 1 becomes 2.
 */
namespace Solrato.Platform20.Common.JalviRo.Component.Shapes
{
    internal static class ShapeCalculator
    {
        private const double SelectedSizeToAdd = 1;

        internal static double CalculateSize(double defaultSize, bool isSelected)
        {
            return defaultSize + (isSelected ? SelectedSizeToAdd : 0);
        }
    }
}
