using System;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2
{
    /// <summary>
    /// Contains all the namespaces for the methodbuilder entity root versions
    /// </summary>
    public static class VersionedMethodBuilderNamespaces
    {
        /// <summary>
        /// Held as a string and parsed to an int by VersionNumber with the invariant culture, so
        /// the result is the same on every locale. Example: "2" gives 2.
        /// </summary>
        private const String Version = "2";
        /// <summary>
        /// Gets the Current namespace
        /// </summary>
        public const string CurrentRootNamespace = "http://cydatra.solrato.solrato8k.version.2/CydaTra.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        /// <summary>
        /// This prefix plus ClrNamespaceRootOriginal forms CurrentRootNamespace; changing either
        /// breaks reading of saved version 2 files.
        /// </summary>
        private const string NamespaceVersion = "http://cydatra.solrato.solrato8k.version.2/";
        /// <summary>
        /// This is the CLR namespace the data was written under, which is different from
        /// ClrNamespaceRoot where these types now live.
        /// </summary>
        private const string ClrNamespaceRootOriginal = "CydaTra.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        /// <summary>
        /// Gets the Current CLR namespace
        /// </summary>
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2";
        /// <summary>
        /// Gets the version number
        /// </summary>
        public static int VersionNumber { get { return int.Parse(Version, CultureInfo.InvariantCulture); } }
    }
}
