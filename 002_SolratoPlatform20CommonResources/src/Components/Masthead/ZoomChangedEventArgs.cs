/*
 * Carries the zoom value before and after a change, as passed with the masthead's ZoomValueChanged
 * event.
 */
using System;

namespace Solrato.Platform20.Common.Resources.Components.Masthead
{
    public class ZoomChangedEventArgs : EventArgs
    {
        public ZoomChangedEventArgs(double oldZoomValue, double newZoomValue)
        {
            OldZoomValue = oldZoomValue;
            NewZoomValue = newZoomValue;
        }

        public double OldZoomValue { get; }
        public double NewZoomValue { get; }
    }
}
