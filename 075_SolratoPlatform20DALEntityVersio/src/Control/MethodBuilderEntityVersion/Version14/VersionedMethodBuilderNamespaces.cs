/*
 * Holds the version 14 identifiers for the method builder entities: an XML root namespace, the
 * version number, and the CLR namespace of these types.
 */
using System.Globalization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14
{
    public static class VersionedMethodBuilderNamespaces
    {
        private const string Version = "14";

        /// <summary>
        /// This root namespace names the Current CLR path, while ClrNamespaceRoot points to this
        /// Version14 namespace.
        /// </summary>
        public const string CurrentRootNamespace = "http://solrato.platform20.version.14/Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        private const string NamespaceVersion = "http://solrato.platform20.version.14/";

        /// <summary>
        /// Parses with the invariant culture, so "14" gives 14 on any machine locale.
        /// </summary>
        public static int VersionNumber => int.Parse(Version, CultureInfo.InvariantCulture);

        private const string ClrNamespaceRootOriginal = "Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14";
    }
}
