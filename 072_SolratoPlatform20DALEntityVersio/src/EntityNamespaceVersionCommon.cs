namespace Solrato.Platform20.DAL.Entity.Version.Common
{
    /// <summary>
    /// Helper class providing common methods for entity namespace management.
    /// </summary>
    public static class EntityNamespaceVersionCommon
    {
#pragma warning disable CA1707 // Identifiers should not contain underscores

        /// <summary>
        /// The base use in version namespaces for CydaTra
        /// </summary>
        public const string CydaTraNamespaceVersionBase = "http://ge.healthcare.solrato.solrato8k.version.";

        /// <summary>
        /// The base use in version namespaces for Solrato Platform 2.0
        /// </summary>
        public const string SolratoPlatform20NamespaceVersionBase = "http://solrato.platform20.version.";
#pragma warning restore CA1707 // Identifiers should not contain underscores
    }
}
