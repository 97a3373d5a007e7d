/*
 * Callback notified when a boundary line on the sensorgram changes.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Boundary
{
    public interface IEpitopeBinningSensorgramCallback
    {
        void BoundaryLineChanged();
    }
}
