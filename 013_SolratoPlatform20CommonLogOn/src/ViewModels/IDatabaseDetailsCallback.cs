/*
 * Lets a view model show and hide the test-connection password dialog.
 */
namespace Solrato.Platform20.Common.LogOn.ViewModels
{
    public interface IDatabaseDetailsCallback
    {
        void ShowPasswordDialog(DatabaseTestConnectionCredentialsViewModel dialogViewModel);
        void HidePasswordDialog();
    }
}
