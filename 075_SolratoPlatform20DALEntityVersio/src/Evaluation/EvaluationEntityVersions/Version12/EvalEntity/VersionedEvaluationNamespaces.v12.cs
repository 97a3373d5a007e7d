/*
 * Publishes the naming constants for entity version 12. VersionNumber parses the private Version
 * string with the invariant culture, which gives 12 on every call. CurrentRootNamespace is a
 * compile-time concatenation of a prefix built from that same Version string and a second CLR
 * namespace root.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity
{
	using System.Globalization;

	public static class VersionedEvaluationNamespaces
	{
		private const string Version = "12";

		/// <summary>
		/// Equals, character for character, the namespace declared at the top of this file.
		/// </summary>
		public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity";

		private const string ClrNamespaceRootOriginal = "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";

		private const string NamespaceVersion = "http://ge.healthcare.solrato.solrato8k.version." + Version + "/";

		public static int VersionNumber
		{
			get
			{
				return int.Parse(Version, CultureInfo.InvariantCulture);
			}
		}

		public const string CurrentRootNamespace = NamespaceVersion + ClrNamespaceRootOriginal;
	}
}
