/*
 * Constants that tie the version 3 method-builder schema to its XML namespace and its CLR
 * namespace, plus the version number itself.
 */
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3
{
	public static class VersionedMethodBuilderNamespaces
	{
		private const string Version = "3";

		/// <summary>
		/// This literal is the namespace prefix below followed by the original CLR root name,
		/// written out in full rather than concatenated.
		/// </summary>
		public const string CurrentRootNamespace = "http://ge.healthcare.solrato.solrato8k.version.3/GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
		private const string NamespaceVersion = "http://ge.healthcare.solrato.solrato8k.version.3/";
		private const string ClrNamespaceRootOriginal = "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";

		/// <summary>
		/// Must match the namespace these Version3 types are declared in.
		/// </summary>
		public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3";

		/// <summary>
		/// Specific version of this syntax
		/// </summary>
		public static int VersionNumber { get { return int.Parse(Version, CultureInfo.InvariantCulture); } }
	}
}
