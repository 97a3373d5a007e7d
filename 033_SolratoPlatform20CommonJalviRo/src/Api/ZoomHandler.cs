/*
 * Wraps a ChartArea so that ChartZooming can request a zoom-to-fit; ZoomOutToShowMax simply calls
 * ZoomToFit.
 */
using Solrato.Platform20.Common.JalviRo.Component.SubViews;

namespace Solrato.Platform20.Common.JalviRo.Api
{
    internal class ZoomHandler
    {
        private readonly ChartArea _chart;

        internal ZoomHandler(ChartArea chart)
        {
            _chart = chart;
        }

        public void ZoomOutToShowMax()
        {
            _chart.ZoomToFit();
        }
    }
}
