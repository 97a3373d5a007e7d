/*
 * Version 19 identity constants for this evaluation schema. An XML namespace URI names the Current
 * CLR namespace, while ClrNamespaceRoot names the Version19 namespace these classes are declared
 * in.
 */
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity
{
    public static class VersionedEvaluationNamespaces
    {
        private const string Version = "19";

        public const string CurrentRootNamespace =
            "http://solrato.platform20.version.19/Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity";

        private const string NamespaceVersion = "http://solrato.platform20.version.19/";

        private const string ClrNamespaceRootOriginal =
            "Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity";
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity";

        /// <summary>
        /// Parsed from Version on every read with the invariant culture, so "19" yields 19.
        /// </summary>
        public static int VersionNumber => int.Parse(Version, CultureInfo.InvariantCulture);
    }
}
