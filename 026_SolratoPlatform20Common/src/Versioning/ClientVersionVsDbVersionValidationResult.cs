namespace Solrato.Platform20.Common.Versioning
{
    /// <summary>
    /// The outcome of checking a client version against the database version.
    /// </summary>
    public enum ClientVersionVsDbVersionValidationResult
    {
        Valid,
        DbVersionNewerThanExpected,
        DbVersionOlderThanExpected,
        DisabledClientVersionForExpectedDbVersion,
        UserDeniedExclusiveClientUpdate,
        ClientNotValidVersion,
        Error,

        /// <summary>
        /// Older names for the same outcomes.
        /// </summary>
        ClientOutdatedDbOutdated = DbVersionNewerThanExpected,
        ClientOutdatedDbCorrect = DbVersionOlderThanExpected,
        Denied = ClientNotValidVersion
    }
}
