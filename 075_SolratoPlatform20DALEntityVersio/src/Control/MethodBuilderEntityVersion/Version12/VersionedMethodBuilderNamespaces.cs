using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12
{
    /// <summary>
    /// The entity namespaces and version of the root element including the version number.
    /// </summary>
    public static class VersionedMethodBuilderNamespaces
    {
		/// <summary>
		/// A single string drives every derived constant below and VersionNumber. Changing it moves
		/// both the XML namespaces and the CLR namespace, so files written under the old number
		/// would no longer match.
		/// </summary>
		private const string Version = "12";

		/// <summary>
        /// The XML namespace of the root element and target namespace of the given schema. This variable is used for the namespace consistency check.
        /// </summary>
		public const string CurrentRootNamespace =
			"http://ge.healthcare.solrato.solrato8k.version." + Version + "/" + ClrNamespaceRootOriginal;

		/// <summary>
		/// Const fields may refer to constants declared later in the class, so the declaration
		/// order here does not affect the values. This one equals the version prefix used in
		/// CurrentRootNamespace.
		/// </summary>
		private const string NamespaceVersion = "http://ge.healthcare.solrato.solrato8k.version." + Version + "/";
		/// <summary>
		/// The root namespace uses this exact string, not ClrNamespaceRoot. The namespace check
		/// compares against it, so it must stay as it is even though it differs from the CLR
		/// namespace of this class.
		/// </summary>
		private const string ClrNamespaceRootOriginal = "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
		
		/// <summary>
        /// The CLR namespace of the entity root. This variable is used for serialization purposes.
        /// </summary>
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version" + Version;

		/// <summary>
        /// Gets the number of this version.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        public static int VersionNumber => int.Parse(Version, CultureInfo.InvariantCulture);
    }
}
