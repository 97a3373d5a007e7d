namespace Solrato.Platform20.Common.SecurityManagement.Navigation
{
    /// <summary>
    /// Whether the signed-in user may open a target, from the roles frozen by
    /// SecurityHandler.SetAndFreezeClaimsToCurrentIdentity.
    /// </summary>
    public static class NavigatorExtensions
    {
        public static bool IsNavigationAllowed(this INavigator navigator, NavigationTarget target, bool isRegulated = false)
        {
            switch (target)
            {
                // Procedure management is only available for GxP developers.
                case NavigationTarget.Procedure:
                case NavigationTarget.ProcedureFolder:
                case NavigationTarget.ProcedureSelection:
                case NavigationTarget.ProceduresView:
                case NavigationTarget.ProcedureRevisionHistory:
                case NavigationTarget.ShowProcedureRevisionHistory:
                    return SecurityHandler.IsUserInRole(Role.BelvitraDeveloper);
            }

            // A user with the GxP user role, and neither the developer nor the administrator role,
            // may open regulated items only.
            return isRegulated ||
                   !SecurityHandler.IsUserInRole(Role.BelvitraUser) ||
                   SecurityHandler.IsUserInRole(Role.BelvitraDeveloper) ||
                   SecurityHandler.IsUserInRole(Role.BelvitraAdministrator);
        }
    }
}
