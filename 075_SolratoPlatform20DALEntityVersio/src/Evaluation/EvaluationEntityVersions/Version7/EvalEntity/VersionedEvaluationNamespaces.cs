/*
 * Builds the version 7 namespace strings by joining the private Version constant into a data
 * contract namespace URI and a CLR namespace root. It also exposes that version as an integer.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity
{
    /// <summary>
    /// Placeholder for namespace strings, used to clarify the namespace version of EvaluationObjects
    /// </summary>
    public static class VersionedEvaluationNamespaces
    {
        /// <summary>
        /// The single source of the version: CurrentRootNamespace, NamespaceVersion and
        /// ClrNamespaceRoot all embed it, so changing it changes all three.
        /// </summary>
        private const string Version = "7";

        public const string CurrentRootNamespace = "http://vendor.lab.solrato.solrato8k.version." + Version + ".example/Vendor.Lab.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";

        private const string NamespaceVersion = "http://vendor.lab.solrato.solrato8k.version." + Version + ".example/";

        private const string ClrNamespaceRootOriginal = "Vendor.Lab.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";

        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version" + Version + ".EvalEntity";

        public static int VersionNumber
        {
            get
            {
                // Parses "7" with the invariant culture and returns 7 on every call; a non-numeric
                // Version would throw FormatException here.
                var result = int.Parse(Version, CultureInfo.InvariantCulture);
                return result;
            }
        }
    }
}
