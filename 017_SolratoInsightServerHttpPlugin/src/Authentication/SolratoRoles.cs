/*
 * Role names compared by exact string equality against the roles the security system returns for a
 * user. WindowsAdCredentialsValidator turns SolratoAPIClient and SolratoAPIServerAdministrator
 * into API claim values.
 */
namespace Solrato.Insight.Server.HttpPlugin.Authentication
{
    public static class SolratoRoles
    {
        public const string SolratoUserCreateMoveRenameDelete = "SolratoUsersCreateMoveRenameDelete";
        public const string SolratoUserCreateMoveRename = "SolratoUsersCreateMoveRename";
        public const string SolratoUserCreate = "SolratoUsersCreate";
        public const string SolratoUserReadOnly = "SolratoUsersReadOnly";
        public const string SolratoApiClient = "SolratoAPIClient";
        public const string SolratoApiServerRunner = "SolratoAPIServerRunner";
        public const string SolratoApiServerAdministrator = "SolratoAPIServerAdministrator";
    }
}
