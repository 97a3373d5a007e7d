/*
 * Curve with a shape, a line width and separate arrays of X and Y values.
 */
using System.ComponentModel;

namespace Solrato.Platform20.Common.JalviRo.Api {
    public interface IXyCurve : ICurveBase, INotifyPropertyChanged {
        ChartCurveShape Shape { get; }
        double LineWidth { get; }
        double[] XValues { get; }
        double[] YValues { get; }
    }
}
