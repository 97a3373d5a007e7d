/*
 * Shared change-notifying base for curves, exposing brush, tooltip, selectability, visibility and
 * the curve's CurveDataBounds.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Api {
    public interface ICurveBase : INotifyPropertyChanged {
        Brush Color { get; }
        string Tooltip { get; }
        bool IsSelectable { get; }
        bool Visible { get; }
        CurveDataBounds CurveDataBounds { get; }
    }
}
