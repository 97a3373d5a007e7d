/*
 * Dialog view model that shows a fixed text under the caption taken from the TextDialogCaption
 * resource.
 */
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.ApplicationManagement.Properties;


namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    public class TextDialogViewModel : DialogViewModelBase
    {
        public string Text { get; }

        public TextDialogViewModel(string text) : base(Resources.TextDialogCaption)
        {
            Text = text;
        }
    }
}
