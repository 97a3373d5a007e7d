using System;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22
{
    /// <summary>
    /// Version numbers and namespaces (xsd and Clr namespaces) for the MethodBuilderEntity
    /// </summary>
    public static class VersionedMethodBuilderNamespaces
    {
        /// <summary>
        /// Single source of the schema version; the namespace strings and VersionNumber are all
        /// built from it.
        /// </summary>
        private const string Version = "22";

        /// <summary>
        /// Namespace of the current MethodBuilderEntity
        /// </summary>
        public const string CurrentRootNamespace = @"http://solrato.platform20.version." + Version + "/Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";

        private const string NamespaceVersion = @"http://solrato.platform20.version." + Version + "/";
        private const string ClrNamespaceRootOriginal = @"Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        // Note:
        // The clr name space for a schema version needs to have the full schema name as root namespace.
        // Reason is that the root namespace has to be the same as the namespace of the xsd to work for serialization.
        public const string ClrNamespaceRoot = @"Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22";

        /// <summary>
        /// Parsed with the invariant culture so the result does not depend on the machine's
        /// regional settings; "22" gives 22.
        /// </summary>
        public static int VersionNumber => int.Parse(Version, CultureInfo.InvariantCulture);
    }
}
