/*
 * Receives marker update events in event-handler shape, as a sender plus
 * CurveMarkerUpdateEventArgs. General marker updates are kept apart from exclusion changes, and
 * those exclusion changes are split by whether they come from sensorgrams or from plots and
 * tables.
 */
using CurveMarkerUpdateEventArgs = Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model.CurveMarkerUpdateEventArgs;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public interface IMarkersUpdatedCallback
    {
        void MarkersUpdated(object sender, CurveMarkerUpdateEventArgs e);

        void ExcludeUpdatedFromSensorgrams(object sender, CurveMarkerUpdateEventArgs e);

        void ExcludeUpdatedFromPlotsOrTable(object sender, CurveMarkerUpdateEventArgs e);
    }
}
