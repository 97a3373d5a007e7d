/*
 * Declares a callback that receives the page view model a state update comes from.
 */
namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
    public interface IUpdateStateCallback
    {
        void UpdateState(PageBaseViewModel source);
    }
}
