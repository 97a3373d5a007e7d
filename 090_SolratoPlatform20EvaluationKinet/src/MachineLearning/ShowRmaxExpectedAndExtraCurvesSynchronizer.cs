/*
 * Relays show/hide flags for the expected Rmax and extra curves, raising SensorgramChanged and
 * ThumbnailsChanged independently. Each raise wraps the flag in new event args and does nothing
 * when there are no subscribers. The null-conditional invoke reads the delegate only once.
 */
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning
{
    public sealed class ShowRmaxExpectedAndExtraCurvesSynchronizer : IShowRmaxExpectedAndExtraCurvesSynchronizer
    {
        public event EventHandler<ShowRmaxExpectedAndExtraCurvesSynchronizerEventArgs> SensorgramChanged;
        public event EventHandler<ShowRmaxExpectedAndExtraCurvesSynchronizerEventArgs> ThumbnailsChanged;

        public void RaiseSensorgramChanged(bool newValue)
        {
            SensorgramChanged?.Invoke(this, new ShowRmaxExpectedAndExtraCurvesSynchronizerEventArgs(newValue));
        }

        public void RaiseThumbnailsChanged(bool newValue)
        {
            ThumbnailsChanged?.Invoke(this, new ShowRmaxExpectedAndExtraCurvesSynchronizerEventArgs(newValue));
        }
    }
}
