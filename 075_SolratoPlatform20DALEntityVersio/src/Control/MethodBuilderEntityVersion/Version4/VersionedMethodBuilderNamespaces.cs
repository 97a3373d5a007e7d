/*
 * Constants that tie this set of entity types to version 4. They give a root XML namespace string
 * built from the version constant, and the CLR namespace that holds the version 4 types.
 */
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4
{
    public static class VersionedMethodBuilderNamespaces
    {
        private const string Version = "4";
        public const string CurrentRootNamespace = "http://ge.healthcare.solrato.solrato8k.version." + Version + "/GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        private const string NamespaceVersion = "http://ge.healthcare.solrato.solrato8k.version." + Version + "/";

        private const string ClrNamespaceRootOriginal = "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";

        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4";

        /// <summary>
        /// Parses the Version constant with the invariant culture, so VersionNumber is 4 whatever
        /// the current culture is.
        /// </summary>
        public static int VersionNumber => int.Parse(Version, CultureInfo.InvariantCulture);
    }
}
