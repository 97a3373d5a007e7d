/*
 * Holds an authenticated user's name, display name, id and role set, and answers role queries.
 * Roles are deduplicated once at construction; a sorted copy is exposed while lookups use the set.
 * The derived flags combine specific role names to classify read-only and GxP users.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.SecurityManagement;

public sealed class SessionUser
{
    /// <summary>
    /// Uses the default string comparer, so role lookups are case-sensitive.
    /// </summary>
    private readonly HashSet<string> _roles;

    /// <summary>
    /// Each call gets a fresh random Guid, so two sessions for the same name differ in UserId.
    /// </summary>
    public SessionUser(string username, string displayName, IEnumerable<string> roles)
        : this(username, displayName, roles, Guid.NewGuid())
    {
    }

    public SessionUser(string username, string displayName, IEnumerable<string> roles, Guid userId)
    {
        Username = username ?? throw new ArgumentNullException(nameof(username));
        DisplayName = displayName ?? throw new ArgumentNullException(nameof(displayName));
        _roles = roles?.Distinct()?.ToHashSet() ?? throw new ArgumentNullException(nameof(roles));
        // E.g. roles {"b","a","a"} are exposed as ["a","b"].
        Roles = _roles.OrderBy(r => r).ToList();
        UserId = userId;
    }

    public string Username { get; }

    public string DisplayName { get; }

    public IEnumerable<string> Roles { get; }

    public Guid UserId { get; }

    public bool HasRole(string role)
    {
        return _roles.Contains(role);
    }

    public bool HasAnyRole(IEnumerable<string> roles)
    {
        // An empty input gives false here but true in HasAllRole, since All over nothing is true.
        return roles.Any(_roles.Contains);
    }

    public bool HasAllRole(IEnumerable<string> roles)
    {
        return roles.All(_roles.Contains);
    }

    public bool HasGxPRole => HasAnyRole(Role.GxpRoles);

    /// <summary>
    /// True only with the read-only role and none of the three create roles; e.g. ReadOnly plus
    /// Create gives false.
    /// </summary>
    public bool IsReadOnlyUser =>
        HasRole("SolratoUsersReadOnly") &&
        !HasAnyRole(new[]
            { "SolratoUsersCreate", "SolratoUsersCreateMoveRename", "SolratoUsersCreateMoveRenameDelete" });

    public bool IsReadOnlyGxPUser =>
        HasRole("SolratoGxPreadOnly") &&
        !HasAnyRole(new[] { "SolratoGxPadministrator", "SolratoGxPdeveloper", "SolratoGxPuser" });

    public bool IsGxpUserOrAdministratorOnly =>
        (HasRole("SolratoGxPuser") || HasRole("SolratoGxPadministrator")) &&
        !HasRole("SolratoGxPdeveloper");
}
