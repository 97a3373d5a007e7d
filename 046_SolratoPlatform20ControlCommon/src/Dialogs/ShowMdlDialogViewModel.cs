/*
 * Holds the caption and the generated method text a dialog shows; a null method text is rejected
 * when the object is built, and the caption goes to the base dialog.
 */
using System;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Control.Common.Dialogs
{
    public class ShowMdlDialogViewModel : DialogViewModelBase
    {
        public string MethodAsMdl { get; }

        public ShowMdlDialogViewModel(string caption, string generatedMethod) : base(caption)
        {
            MethodAsMdl = generatedMethod ?? throw new ArgumentNullException(nameof(generatedMethod));
        }
    }
}
