/*
 * Internal line: geometry for a size, X from Y, Y from X, and angle in degrees.
 */
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers {
    internal interface ILine {
        Geometry LineGeometry(Size size);
        double XValue(double y);
        double YValue(double x);
        double AngleInDegrees();
    }
}
