using System.Security;

namespace Solrato.Platform20.Common.SecurityManagement.Interfaces
{
    /// <summary>
    /// Told by the credentials view model when the user edits a credential.
    /// </summary>
    public interface ICredentialsChangedCallback
    {
        void OnDomainChanged(string domain);

        void OnUserNameChanged(string userName);

        void OnPasswordChanged(SecureString password);
    }
}
