/*
 * Defines the role names used as claims of type "DbRole", split into GxP and non-GxP groups.
 * AllRoles joins the two groups once at type initialization, and GetDisplayNameForGxpRole maps
 * only the GxP names. The constants' identifiers differ from their string values, and all
 * comparisons use the values.
 */
namespace Solrato.Platform20.Common.SecurityManagement
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class Role
    {
        public const string Type = "DbRole";

        public const string BelvitraAdministrator = "SolratoGxPadministrator";

        public const string BelvitraDeveloper = "SolratoGxPdeveloper";

        public const string BelvitraUser = "SolratoGxPuser";

        public const string SolratoUserCreateMoveRenameDelete = "SolratoUsersCreateMoveRenameDelete";

        public const string SolratoUserCreateMoveRename = "SolratoUsersCreateMoveRename";

        public const string SolratoUserCreate = "SolratoUsersCreate";
        
        public static IEnumerable<string> GxpRoles { get; } = new[]
        {
            BelvitraAdministrator,
            BelvitraDeveloper,
            BelvitraUser,
        };

        public static IEnumerable<string> NonGxpRoles { get; } = new[]
        {
            SolratoUserCreate,
            SolratoUserCreateMoveRename,
            SolratoUserCreateMoveRenameDelete,
        };

        /// <summary>
        /// Materialized once, in the order administrator, developer, user, create,
        /// create-move-rename, create-move-rename-delete; ClaimsEmulator.AvailableRoles lists the
        /// non-GxP roles in the reverse order.
        /// </summary>
        public static IEnumerable<string> AllRoles { get; } = GxpRoles.Concat(NonGxpRoles).ToArray();

        /// <summary>
        /// Matching is exact and case-sensitive on the string values; a non-GxP role or null falls
        /// to default and throws ArgumentException.
        /// </summary>
        public static string GetDisplayNameForGxpRole(string gxpRole)
        {
            switch (gxpRole)
            {
                case Role.BelvitraAdministrator:
                    return "Administrator";
                case Role.BelvitraDeveloper:
                    return "Developer";
                case Role.BelvitraUser:
                    return "User";
                default:
                    throw new ArgumentException("Role is not a GxP role.");
            }
        }
    }
}
