/*
 * Defines three label alignment choices and a read-only label contract that raises change
 * notifications through INotifyPropertyChanged.
 */
using System.ComponentModel;

namespace Solrato.Platform20.Common.JalviRo.Api {
    public enum LabelAlignment {
        Center,
        Top,
        Bottom
    }

    public interface IChartLabel : INotifyPropertyChanged {
        bool Visible { get; }
        string Text { get; }
        double Offset { get; }
        double Angle { get; }
        LabelAlignment Alignment { get; }
    }
}
