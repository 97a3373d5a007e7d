/*
 * Holds this format's version string, an XML namespace and a CLR namespace built from it, and the
 * version as an int.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11
{
    using System;
    using System.Globalization;

    public static class VersionedMethodBuilderNamespaces
    {
        private const string Version = "11";
        /// <summary>
        /// Built by constant concatenation, so the whole namespace is a compile-time constant that
        /// embeds Version; changing Version changes the namespace that stored data must match.
        /// </summary>
        public const string CurrentRootNamespace = @"http://ge.healthcare.solrato.solrato8k.version." + Version + @"/GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        private const string NamespaceVersion = @"http://ge.healthcare.solrato.solrato8k.version." + Version + @"/";

        private const string ClrNamespaceRootOriginal = @"GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        /// <summary>
        /// With Version "11" this ends in "Version11", which matches the namespace these entity
        /// types are declared in.
        /// </summary>
        public const string ClrNamespaceRoot = @"Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version" + Version;
        public static int VersionNumber
        {
            get
            {
                // Parses the constant on each call with the invariant culture, so "11" yields 11
                // whatever the thread culture is.
                return Int32.Parse(Version, CultureInfo.InvariantCulture);
            }
        }
    }
}
