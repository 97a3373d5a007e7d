/*
 * Declares a single notification that an evaluation properties edit was performed.
 */
namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.Models
{
    public interface IEvaluationPropertiesModelCallback
    {
        void EvaluationPropertiesEditPerformed();
    }
}
