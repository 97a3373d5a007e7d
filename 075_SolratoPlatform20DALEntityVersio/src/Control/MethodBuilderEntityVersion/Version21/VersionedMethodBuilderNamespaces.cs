namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21
{
    #region Using

    using System.Globalization;
    using System.Xml.Serialization;
    using System.ComponentModel;

    using Solrato.Platform20.DAL.Entity.Version.Common;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity;

    #endregion

    /// <summary>
    /// Provides versioned XML Namespace parameter for use in <see cref="XmlAttributeOverrides"/>
    /// </summary>
    public static class VersionedMethodBuilderNamespaces
    {
        /// <summary>
        /// The version of this entity (must be a positive integer).
        /// </summary>
        private const string Version = "21";

        /// <summary>
        /// For neater serialization the target Namespace of MethodBuilderEntityRoot is set to the string-constant stored here.
        /// </summary>
        public const string CurrentRootNamespace = NamespaceVersion + "Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";

        /// <summary>
        /// The versioned namespace prefix used for serialization. This is only a format.
        /// </summary>
        private const string NamespaceVersion = "http://solrato.platform20.version." + Version + "/";

        /// <summary>
        /// For manually assigning the the targetNamespace in a schema you will need this.
        /// </summary>
        /// <remarks>This is a copy of the namespace identifier used within your ObjectModel Designer</remarks>
        private const string ClrNamespaceRootOriginal = "Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";

        /// <summary>
        /// For manually assigning the the targetNamespace in a schema you will need this.
        /// Enter the namespace of the entity, which has been generated for your data object model.
        /// </summary>
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21";

        /// <summary>
        /// Gets the version number.
        /// </summary>
        /// <value>The version number.</value>
        public static int VersionNumber
        {
            // Parsed with the invariant culture so the number does not depend on the machine
            // locale; Version must stay a plain positive integer string, since a non-numeric value
            // makes this getter throw a FormatException on every read.
            get { return int.Parse(Version, CultureInfo.InvariantCulture); }
        }
    }
}
