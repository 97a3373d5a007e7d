/*
 * Answers every exclusive-update confirmation with one fixed boolean, ignoring the client type.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.SecurityManagement.Models;

/// <summary>
///     Returns always the same result when confirming updates on client versions.
/// </summary>
public sealed class ConstantExclusiveClientUpdate : IExclusiveClientVersionUpdateConfirmation
{
    public static ConstantExclusiveClientUpdate AlwaysTrue { get; } = new ConstantExclusiveClientUpdate(true);
    /// <summary>
    /// AlwaysFalse is what the impersonated validator passes, so no ClientsAllowed update is
    /// confirmed there.
    /// </summary>
    public static ConstantExclusiveClientUpdate AlwaysFalse { get; } = new ConstantExclusiveClientUpdate(false);

    /// <summary>
    /// Being private, this constructor limits instances to the two shared singletons.
    /// </summary>
    private ConstantExclusiveClientUpdate(bool result)
    {
        Result = result;
    }

    private bool Result { get; }

    /// <inheritdoc />
    public bool IsConfirmedExclusiveClientVersionUpdate(ClientType clientType)
    {
        return Result;
    }
}
