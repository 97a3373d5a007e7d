/*
 * Constants that name the version 6 serialization namespaces. CurrentRootNamespace joins a
 * version-tagged URI prefix with a CLR root name at compile time, and VersionNumber turns the
 * version string into an integer.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6
{
    public static class VersionedMethodBuilderNamespaces
    {
        const string Version = "6";

        public const string CurrentRootNamespace = NamespaceVersion + ClrNamespaceRootOriginal;

        const string NamespaceVersion = "http://ge.healthcare.solrato.solrato8k.version." + Version + "/";

        const string ClrNamespaceRootOriginal = "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6";
        public static int VersionNumber
        {
            get
            {
                // Parsed with the invariant culture on every read, so the "6" above returns 6.
                return Int32.Parse(Version, CultureInfo.InvariantCulture);
            }
        }
    }
}
