using Solrato.Platform20.Common.Versioning;

namespace Solrato.Platform20.Common.SecurityManagement.Models
{
    /// <summary>
    /// Checks a client version against the version of the database it connects to.
    /// </summary>
    public interface IClientVersionVsDbVersionValidator
    {
        /// <summary>
        ///     Returns the version of the current database.
        /// </summary>
        VersionNumber CurrentDbVersion();

        /// <summary>
        ///     Evaluates the client version against the current database state.
        /// </summary>
        ClientVersionVsDbVersionValidationResult ValidateClientVersion(ClientVersion clientVersion,
            IExclusiveClientVersionUpdateConfirmation exclusiveClientVersionUpdateConfirmation);
    }
}
