/*
 * Builds the version 16 namespace strings from one Version constant and exposes that version as a
 * number.
 */
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16
{
    public static class VersionedMethodBuilderNamespaces
    {
        private const string Version = "16";

        /// <summary>
        /// Joins the versioned URI prefix with the current root CLR namespace, not the version 16
        /// one; constants may use constants declared later.
        /// </summary>
        public const string CurrentRootNamespace = @"http://solrato.platform20.version." + Version + "/" + ClrNamespaceRootOriginal;
        private const string NamespaceVersion = @"http://solrato.platform20.version." + Version + @"/";
        private const string ClrNamespaceRootOriginal = @"Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        public const string ClrNamespaceRoot = @"Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16";

        /// <summary>
        /// Parses the Version text with the invariant culture on each read, giving 16.
        /// </summary>
        public static int VersionNumber { get { return int.Parse(Version, CultureInfo.InvariantCulture); } }
    }
}
