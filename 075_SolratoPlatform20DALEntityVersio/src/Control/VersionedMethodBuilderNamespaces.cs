/*
 * Gathers the naming constants for version 18 of stored method builder data and exposes that
 * version as a number.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control
    .MethodBuilderEntityVersion.Version18
{
    using System.Globalization;

    public static class VersionedMethodBuilderNamespaces
    {
        /// <summary>
        /// Version feeds VersionNumber. CurrentRootNamespace holds the same text as
        /// NamespaceVersion followed by ClrNamespaceRootOriginal.
        /// </summary>
        private const string Version = "18",

                             ClrNamespaceRootOriginal = "Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot",
                             NamespaceVersion = "http://solrato.platform20.version.18/";

        /// <summary>
        /// CurrentRootNamespace is the old root namespace that is used by all old entities
        /// </summary>
        public const string CurrentRootNamespace = "http://solrato.platform20.version.18" +
                                                   "/Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot",
                            ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18";

        public static int VersionNumber
        {
            // Parses "18" to 18 on each read; the invariant culture keeps the result independent
            // of the thread's culture settings.
            get { return int.Parse(VersionedMethodBuilderNamespaces.Version, CultureInfo.InvariantCulture); }
        }
    }
}
