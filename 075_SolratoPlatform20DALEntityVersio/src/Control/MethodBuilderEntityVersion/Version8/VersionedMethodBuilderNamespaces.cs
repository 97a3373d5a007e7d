using System;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8
{
    /// <summary>
    /// Class that keeps track of the versioned namespaces supported by the method builder onnver old classes
    /// </summary>
    public static class VersionedMethodBuilderNamespaces
    {
        /// <summary>
        /// Feeds NamespaceVersion, ClrNamespaceRoot and VersionNumber together. It must stay a
        /// plain integer string, or VersionNumber throws FormatException.
        /// </summary>
        private const string Version = "8";

        
        /// <summary>
        /// The current root namespace that will be used by the xml serializer
        /// </summary>
        public const string CurrentRootNamespace = NamespaceVersion + ClrNamespaceRootOriginal;

        /// <summary>
        /// CurrentRootNamespace is this prefix followed by ClrNamespaceRootOriginal. The combined
        /// string must match the namespace written in legacy files exactly, so neither part may
        /// change.
        /// </summary>
        private const string NamespaceVersion = "http://ge.healthcare.solrato.solrato8k.version." + Version + "/";
        private const string ClrNamespaceRootOriginal = "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        /// <summary>
        /// The namespace for the latest version
        /// </summary>
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version" + Version;

        /// <summary>
        /// The version number as an integer value
        /// </summary>
        public static int VersionNumber
        {
            // Parsed with the invariant culture so the result does not depend on machine settings;
            // "8" gives 8.
            get { return int.Parse(Version, CultureInfo.InvariantCulture); }
        }
    }
}
