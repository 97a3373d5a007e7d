/*
 * Defines the version constants for this evaluation format and a root object that wraps one
 * evaluation entity for storage.
 */
using System;
using System.Globalization;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity
{
    public static class VersionedEvaluationNamespaces
    {
        private const string Version = "3";

        public const string CurrentRootNamespace =
            "http://ge.healthcare.solrato.solrato8k.version.3/GE.Healthcare.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";
        private const string NamespaceVersion = "http://ge.healthcare.solrato.solrato8k.version.3/";

        private const string ClrNamespaceRootOriginal =
            "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";

        public const string ClrNamespaceRoot =
            "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity";

        /// <summary>
        /// Parses the private Version string with the invariant culture, so the result is 3 on any
        /// machine locale; the parse runs again on every read.
        /// </summary>
        public static int VersionNumber => Int32.Parse(Version, CultureInfo.InvariantCulture);
    }

    public class EvaluationEntityRoot : EntityRoot
    {
        public EvaluationEntity EvaluationEntity { get; set; }
    }
}
