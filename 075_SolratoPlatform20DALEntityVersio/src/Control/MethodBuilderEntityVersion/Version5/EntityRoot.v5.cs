/*
 * Defines the version-5 naming constants for method builder entities and the root object exported
 * for that version. VersionedMethodBuilderNamespaces pairs a namespace URI with CLR namespace
 * names, and MethodBuilderEntityRoot extends EntityRoot with a method and an immobilization method
 * as plain settable properties.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Common;
using System.Globalization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5
{
    public static class VersionedMethodBuilderNamespaces
    {

        private const string Version = "5";
        /// <summary>
        /// The value is NamespaceVersion followed by ClrNamespaceRootOriginal, written out in full,
        /// so changing either of those constants does not change this one.
        /// </summary>
        public const string CurrentRootNamespace = "http://ge.healthcare.solrato.solrato8k.version.5/GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        private const string NamespaceVersion = "http://ge.healthcare.solrato.solrato8k.version.5/";
        private const string ClrNamespaceRootOriginal = "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5";
        
        
        /// <summary>
        /// Parses Version with the invariant culture on every read, giving 5; a non-numeric Version
        /// would make this getter throw.
        /// </summary>
        public static int VersionNumber { get { return Int32.Parse(Version, CultureInfo.InvariantCulture); } }

    }

    public class MethodBuilderEntityRoot : EntityRoot
    {
        /// <summary>
        /// Gets or sets the method entity to be serialized and exported
        /// </summary>
        public Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Method MethodEntity { get; set; }

        /// <summary>
        /// Gets or sets the immobilization method entity to be serialized and exported
        /// </summary>
        public Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Immobilization.ImmobilizationMethod ImmobilizationMethodEntity { get; set; }

    }
}
