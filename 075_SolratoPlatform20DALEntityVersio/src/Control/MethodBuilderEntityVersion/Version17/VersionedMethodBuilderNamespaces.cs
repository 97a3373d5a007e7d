/*
 * Keeps the version 17 namespace strings and exposes the version as an int.
 */
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17
{
    public static class VersionedMethodBuilderNamespaces
    {
        private const string Version = "17";
        /// <summary>
        /// Equals NamespaceVersion followed by ClrNamespaceRootOriginal. As a public const, its
        /// value is copied into calling assemblies at compile time, so changing it requires
        /// rebuilding them.
        /// </summary>
        public const string CurrentRootNamespace = "http://solrato.platform20.version.17/Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        private const string NamespaceVersion = "http://solrato.platform20.version.17/";
        private const string ClrNamespaceRootOriginal = "Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17";

        public static int VersionNumber
        {
            // Parses the Version text with invariant culture, giving 17 on every call.
            get { return int.Parse(Version, CultureInfo.InvariantCulture); }
        }
    }
}
