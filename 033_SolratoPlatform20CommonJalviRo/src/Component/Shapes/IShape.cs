/*
 * Internal shape that draws itself with a brush and a selection flag, and reports its bounds as a
 * System.Drawing Rectangle rather than a WPF Rect.
 */
using System.Windows;
using System.Windows.Media;
using Rectangle = System.Drawing.Rectangle;

namespace Solrato.Platform20.Common.JalviRo.Component.Shapes {
    internal interface IShape {
        void Draw(DrawingContext context, Brush color, bool isSelected);

        Rectangle Bounds();
    }
}
