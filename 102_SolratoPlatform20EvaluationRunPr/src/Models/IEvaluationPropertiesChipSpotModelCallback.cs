/*
 * Lets a chip spot model tell its owner that an edit happened.
 */
namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.Models
{
    public interface IEvaluationPropertiesChipSpotModelCallback
    {
        void EditPerformed();
    }
}
