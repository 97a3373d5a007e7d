/*
 * Builds the versioned XML namespace and the CLR namespace strings for method templates from one
 * Version constant, and exposes that version as an integer. Changing Version updates the namespace
 * text and VersionNumber together.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodTemplateEntityRoot
{
    using System;
    using System.Globalization;

    public static class VersionedMethodTemplateNamespaces
    {
        private const string Version = "3";
        public const string CurrentRootNamespace = "http://solrato.platform20.version." + Version + "/Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodTemplateEntityRoot";
        private const string NamespaceVersion = "http://solrato.platform20.version." + Version + "/";
        private const string ClrNamespaceRootOriginal = "Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodTemplateEntityRoot";
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodTemplateEntityRoot";

        public static int VersionNumber
        { 
            get
            { 
                // Parses the Version text with the invariant culture, which gives 3 for the
                // current constant; non-numeric text would make every read throw FormatException.
                return int.Parse(Version, CultureInfo.InvariantCulture);
            }
        }
    }
}
