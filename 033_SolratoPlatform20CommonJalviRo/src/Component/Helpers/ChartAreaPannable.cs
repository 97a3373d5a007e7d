/*
 * Lets a ChartArea be dragged through the IPannable contract. It forwards each pan movement to the
 * chart and asks for the SizeAll cursor from the first movement until the pan ends.
 */
using System.Windows.Input;
using Solrato.Platform20.Common.JalviRo.Component.SubViews;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class ChartAreaPannable : IPannable
    {
        private readonly ChartArea _chart;

        public Cursor PreferredCursor { get; private set; }

        internal ChartAreaPannable(ChartArea chart)
        {
            _chart = chart;
        }

        public void PanStarted()
        {
        }

        public void Pan(double dx, double dy)
        {
            PreferredCursor = Cursors.SizeAll;
            _chart.Pan(dx, dy);
        }

        public void PanEnded()
        {
            PreferredCursor = null;
        }
    }
}
