/*
 * Constants naming this schema version's XML namespace and CLR namespaces, plus the version as an
 * integer.
 */
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19
{
    public static class VersionedMethodBuilderNamespaces
    {
        private const string Version = "19";
        
        /// <summary>
        /// Equals NamespaceVersion followed by ClrNamespaceRootOriginal, written out as one
        /// literal.
        /// </summary>
        public const string CurrentRootNamespace = "http://solrato.platform20.version.19/Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";

        private const string NamespaceVersion = "http://solrato.platform20.version.19/";
        private const string ClrNamespaceRootOriginal = "Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19";

        public static int VersionNumber
        {
            get
            {
                // Parses the constant "19" with the invariant culture, so VersionNumber always
                // yields 19 regardless of the current culture.
                return int.Parse(Version, CultureInfo.InvariantCulture);
            }
        }
    }
}
