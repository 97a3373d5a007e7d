/*
 * Holds the version number and namespace strings for version 8 of the evaluation entities.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity
{
    using System.Globalization;

    public static class VersionedEvaluationNamespaces
    {
        private const string Version = "8";
        /// <summary>
        /// Its text equals NamespaceVersion followed directly by ClrNamespaceRootOriginal.
        /// </summary>
        public const string CurrentRootNamespace = "http://ge.healthcare.solrato.solrato8k.version.8/GE.Healthcare.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";

        private const string NamespaceVersion = "http://ge.healthcare.solrato.solrato8k.version.8/";
        private const string ClrNamespaceRootOriginal = "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity";

        /// <summary>
        /// Parses the Version text with the invariant culture on every read, so it returns 8.
        /// Version must stay a valid integer, or this getter throws.
        /// </summary>
        public static int VersionNumber { get { return int.Parse(Version, CultureInfo.InvariantCulture); } }
    }
}
