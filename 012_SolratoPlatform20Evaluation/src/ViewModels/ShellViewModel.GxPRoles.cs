using System;
using System.Linq;
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Evaluation.ViewModels
{
    internal sealed partial class ShellViewModel
    {
        /// <summary>
        /// The masthead's role text: a GxP user's GxP roles, one per line; empty for other users.
        /// </summary>
        private string GetGxPRoles()
        {
            return SecurityHandler.IsGxP
                ? string.Join(Environment.NewLine, Role.GxpRoles.Where(SecurityHandler.IsUserInRole).Select(Role.GetDisplayNameForGxpRole))
                : string.Empty;
        }
    }
}
