/*
 * Decides how the chart zooms out. Right after construction or ResetZoom, the next call zooms out
 * fully to show the maximum. Later calls leave it to the settings, which zoom out only when the
 * user has not zoomed.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    internal class ChartZoomer
    {
        private readonly ChartSettingsViewModel _settings;

        /// <summary>
        /// Starts true so that the first call always zooms out fully.
        /// </summary>
        private bool _pendingZoomReset = true;

        internal ChartZoomer(ChartSettingsViewModel settings)
        {
            _settings = settings;
        }

        public void ResetZoom()
        {
            _pendingZoomReset = true;
        }

        public void ZoomOutIfNotZoomed()
        {
            if (_pendingZoomReset)
            {
                _settings.Zooming.ZoomOutToShowMax();
                _pendingZoomReset = false;
            }
            else
            {
                _settings.ZoomOutIfNotZoomed();
            }
        }
    }
}
