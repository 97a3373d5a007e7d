/*
 * Receives edit notifications passed on by the run details chip model.
 */
namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.Models
{
    public interface IEvaluationPropertiesRunDetailsChipModelCallback
    {
        void EditPerformed();
    }
}
