/*
 * Builds the XML namespace and CLR namespace strings for version 5 of the evaluation entities from
 * one Version constant, and exposes that version as an integer.
 */
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity
{
    /// <summary>
    ///   Class for handling namespace corresponding to current framework namespace
    /// </summary>
    public static class VersionedEvaluationNamespaces
    {
        /// <summary>
        /// Every constant below is built from this one by compile-time concatenation, so editing it
        /// moves all of them to the new version.
        /// </summary>
        private const string Version = "5";

        public const string CurrentRootNamespace = "http://ge.healthcare.solrato.solrato8k.version." + Version + "/GE.Healthcare.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";
        private const string NamespaceVersion = "http://ge.healthcare.solrato.solrato8k.version." + Version + "/";
        private const string ClrNamespaceRootOriginal = "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version" + Version + ".EvalEntity";

        /// <summary>
        /// Parses the Version string again on each read; with "5" it returns 5.
        /// </summary>
        public static int VersionNumber => int.Parse(Version, CultureInfo.InvariantCulture);
    }
}
