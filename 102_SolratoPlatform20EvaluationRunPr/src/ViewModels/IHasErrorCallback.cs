/*
 * Declares one notification that an error state has changed.
 */
namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels
{
    public interface IHasErrorCallback
    {
        void HasErrorChanged();
    }
}
