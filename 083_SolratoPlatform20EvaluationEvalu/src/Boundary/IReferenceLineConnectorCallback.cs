/*
 * Callback notified after a reference line response value changes.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Boundary
{
    public interface IReferenceLineConnectorCallback
    {
        void UpdateAfterResponseChanged();
    }
}
