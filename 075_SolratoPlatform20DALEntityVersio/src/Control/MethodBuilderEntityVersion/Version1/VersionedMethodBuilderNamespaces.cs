/*
 * Builds the version 1 namespace strings and number from the single Version constant, so changing
 * that constant changes all of them together.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1
{
    public static class VersionedMethodBuilderNamespaces
    {
        private const string Version = "1";
        /// <summary>
        /// Same text as NamespaceVersion followed by ClrNamespaceRootOriginal, written out as one
        /// constant expression.
        /// </summary>
        public const string CurrentRootNamespace = "http://ge.healthcare.solrato.solrato8k.version." + Version +
                                                   "/GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        private const string NamespaceVersion = "http://ge.healthcare.solrato.solrato8k.version." + Version + "/";
        private const string ClrNamespaceRootOriginal = "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version" + Version;
        public static int VersionNumber
        {
            // Parses the constant on each call with the invariant culture, so it returns 1.
            get { return Int32.Parse(Version, CultureInfo.InvariantCulture); }
        }
    }
}
