/*
 * Builds the version-2 naming constants from one private Version string and defines the root
 * object that wraps a single EvaluationEntity on top of EntityRoot.
 */
#region Using Directives

using System;
using System.Globalization;
using Solrato.Platform20.DAL.Entity.Version.Common;

#endregion


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity
{
	public static class VersionedNamespaces
	{
		private const string Version = "2";
		/// <summary>
		/// Const initializers are resolved at compile time, so using constants declared further
		/// down is valid and their order does not matter.
		/// </summary>
		public const string CurrentRootNamespace = NamespaceVersion + ClrNamespaceRootOriginal;
		private const string NamespaceVersion = "http://ge.healthcare.solrato.solrato8k.version." + Version + "/";
		private const string ClrNamespaceRootOriginal = "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";
		public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity";

		/// <summary>
		/// Parses the Version constant with the invariant culture on each call, giving 2 whatever
		/// the current culture is.
		/// </summary>
		public static int VersionNumber { get { return Int32.Parse(Version, CultureInfo.InvariantCulture); } }
	}

	public class EvaluationEntityRoot : EntityRoot
	{
		public EvaluationEntity EvaluationEntity { get; set; }
	}
}
