/*
 * Broadcasts a show/hide flag for the expected Rmax and extra curves separately to sensorgram
 * listeners and thumbnail listeners. Each Raise method carries the new value, and the CA1030
 * suppressions keep them as plain methods that fire the matching event.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning
{
    public interface IShowRmaxExpectedAndExtraCurvesSynchronizer
    {
        event EventHandler<ShowRmaxExpectedAndExtraCurvesSynchronizerEventArgs> SensorgramChanged;

        event EventHandler<ShowRmaxExpectedAndExtraCurvesSynchronizerEventArgs> ThumbnailsChanged;

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Not an event.")]
        void RaiseSensorgramChanged(bool newValue);

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Not an event.")]
        void RaiseThumbnailsChanged(bool newValue);
    }
}
