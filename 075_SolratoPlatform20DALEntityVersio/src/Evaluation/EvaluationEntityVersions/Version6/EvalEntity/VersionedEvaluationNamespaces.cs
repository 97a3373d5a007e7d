/*
 * Constants tying version 6 of the evaluation data to its XML namespace strings and its CLR
 * namespace.
 */
using System.Globalization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity
{
    public static class VersionedEvaluationNamespaces
    {
        private const string Version = "6";
        public const string CurrentRootNamespace = "http://labvendor.example/solrato8k.version." + Version + "/Labvendor.Instruments.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";
        private const string NamespaceVersion = "http://labvendor.example/solrato8k.version." + Version + "/";
        private const string ClrNamespaceRootOriginal = "Labvendor.Instruments.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";
        /// <summary>
        /// Equals the namespace these types are declared in, so it must change whenever that
        /// namespace changes.
        /// </summary>
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity";

        /// <summary>
        /// Parses the Version string with the invariant culture, giving 6 regardless of the
        /// machine's locale.
        /// </summary>
        public static int VersionNumber => int.Parse(Version, CultureInfo.InvariantCulture);
    }
}
