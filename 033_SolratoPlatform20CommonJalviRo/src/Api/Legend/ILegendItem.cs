/*
 * Change-notifying legend entry exposing display text and a brush.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Api.Legend {
    public interface ILegendItem : INotifyPropertyChanged {
        string Text { get; }
        Brush Color { get; }
    }
}
