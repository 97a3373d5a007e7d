/*
 * Maps one WPF Point to another through Transform.
 */
using System.Windows;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers {
    public interface IPointTransformer {
        Point Transform(Point point);
    }
}
