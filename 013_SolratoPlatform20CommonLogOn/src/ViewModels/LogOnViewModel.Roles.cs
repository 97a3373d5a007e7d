using System.Linq;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Authentication;

namespace Solrato.Platform20.Common.LogOn.ViewModels
{
    public partial class LogOnViewModel
    {
        /// <summary>
        /// The user must hold at least one Solrato database role to sign in.
        /// </summary>
        private bool CheckRoles(ISecurityHandler securityHandler)
        {
            if (securityHandler.UserRoles.Any(Role.AllRoles.Contains))
                return true;

            _dialogService.ShowMessageBoxError(
                "The user has no Solrato role in the selected database. Please contact your database administrator.");
            return false;
        }
    }
}
