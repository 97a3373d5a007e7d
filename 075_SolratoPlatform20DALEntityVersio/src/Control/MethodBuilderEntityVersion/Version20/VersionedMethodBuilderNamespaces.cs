namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    /// <summary>
    /// Defines the two namespaces necessary to enable definition of
    /// fully qualified names for entity model classes.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public static class VersionedMethodBuilderNamespaces
    {
        /// <summary>
        /// Version number: 20 = V2.0.
        /// </summary>
        private const string Version = "20";
        /// <summary>
        /// Namespace for the version being represented.
        /// </summary>
        public const string CurrentRootNamespace = "http://solrato.platform20.version.20/Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        /// <summary>
        /// Namespace version.
        /// </summary>
        private const string NamespaceVersion = "http://solrato.platform20.version.20/";
        /// <summary>
        /// Original namespace.
        /// </summary>
        private const string ClrNamespaceRootOriginal = "Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        /// <summary>
        /// Namespace for the version.
        /// </summary>
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20";

        /// <summary>
        /// Gets the version number.
        /// </summary>
        /// <value>The version number.</value>
        public static int VersionNumber
        {
            // Parsed on every read rather than stored as an int so the number stays tied to the
            // same string that appears in the namespace constants; "20" gives 20.
            get
            {
                // InvariantCulture keeps the parse independent of the machine's locale, so a
                // converter always sees the same version number whatever regional settings it runs
                // under.
                return int.Parse(Version, CultureInfo.InvariantCulture);
            }
        }
    }
}
