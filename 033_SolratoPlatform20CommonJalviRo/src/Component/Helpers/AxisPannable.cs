/*
 * Adapts an axis view to the panning interface: between PanStarted and PanEnded it offers a resize
 * cursor that matches the axis orientation, and each pan delta along that orientation is passed to
 * the axis together with the view's width or height.
 */
using System.Windows.Input;
using Solrato.Platform20.Common.JalviRo.Component.AxisViews;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    class AxisPannable : IPannable
    {
        private readonly AxisViewBase _axis;

        public Cursor PreferredCursor { get; private set; }

        public AxisPannable(AxisViewBase axis)
        {
            _axis = axis;
        }

        public void PanStarted()
        {
            PreferredCursor = _axis.Horizontal ? Cursors.SizeWE : Cursors.SizeNS;
        }

        public void Pan(double dx, double dy)
        {
            // Only the delta along the axis is used, so dragging a horizontal axis up or down has
            // no effect.
            if (_axis.Horizontal)
            {
                _axis.Axis.Translate(dx, _axis.ActualWidth);
            }
            else
            {
                _axis.Axis.Translate(dy, _axis.ActualHeight);
            }
        }

        public void PanEnded()
        {
            PreferredCursor = null;
        }
    }
}
