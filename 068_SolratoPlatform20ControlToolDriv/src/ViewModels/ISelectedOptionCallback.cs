/*
 * Declares a callback that receives an options page view model whose selected option has changed.
 */
using System.Windows;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
    public interface ISelectedOptionCallback
    {
        #region Public Methods

        void SelectedOptionChanged(OptionsPageViewModel optionsPageViewModel);

        #endregion
    }
}
