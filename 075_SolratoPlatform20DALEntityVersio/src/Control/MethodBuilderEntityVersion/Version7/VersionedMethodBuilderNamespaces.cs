/*
 * Holds the version 7 identifiers for serialized method data: an XML namespace string and a CLR
 * namespace string, each built by concatenating the Version constant, plus that version as an
 * integer.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7
{
    public static class VersionedMethodBuilderNamespaces
    {
        private const string Version = "7";
        public const string CurrentRootNamespace = "http://instrument.version." + Version + ".example/GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        private const string NamespaceVersion = "http://instrument.version." + Version + ".example/";
        [SuppressMessage("Gendarme.Rules.Maintainability", "VariableNamesShouldNotMatchFieldNamesRule", Justification = "Only following same pattern as above")]
        private const string ClrNamespaceRootOriginal = "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version" + Version;

        public static int VersionNumber
        {
            get
            {
                // Parses on every read with the invariant culture, so "7" gives 7 whatever the
                // current culture is.
                return int.Parse(Version, CultureInfo.InvariantCulture);
            }
        }
    }
}
