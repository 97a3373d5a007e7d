/*
 * Declares one call that asks the implementer to set the current help context.
 */
namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels
{
    public interface IEvaluationPropertiesCallback
    {
        void SetCurrentHelpContext();
    }
}
