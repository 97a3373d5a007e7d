/*
 * Dialog view model that pairs a caption with pre-run error text set once at construction.
 */
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
    public class ShowPrerunErrorDialogViewModel : DialogViewModelBase
    {
        public string PrerunErrors { get; private set; }

        public ShowPrerunErrorDialogViewModel(string caption, string errors) : base(caption)
        {
            PrerunErrors = errors;
        }
    }
}
