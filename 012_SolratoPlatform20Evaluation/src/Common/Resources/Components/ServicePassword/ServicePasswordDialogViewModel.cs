using System.Security;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Evaluation.ViewModels;

namespace Solrato.Platform20.Common.Resources.Components.ServicePassword
{
    /// <summary>
    /// The service password dialog: OK hands the typed password to the model, which closes the
    /// dialog only when the password is accepted; Cancel hands back to the model.
    /// </summary>
    public class ServicePasswordDialogViewModel
    {
        public ServicePasswordDialogViewModel(string title, string label, IServicePasswordModel model)
        {
            Title = title;
            Label = label;
            OkCommand = new DelegateCommand<SecureString>(password => IsPasswordRejected = !model.OkRequested(password));
            CancelCommand = new DelegateCommand(model.CancelRequested);
        }

        public string Title { get; }

        public string Label { get; }

        public bool IsPasswordRejected { get; private set; }

        public DelegateCommand<SecureString> OkCommand { get; }

        public DelegateCommand CancelCommand { get; }
    }
}
