using System;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity
{
    /// <summary>
    /// XML namespace and CLR namespace names that saved documents of this version were written
    /// with.
    /// </summary>
    public static class VersionedEvaluationNamespaces
    {
        private const string Version = "11";

        //do not change to ensure compatibility with the old xml definitions
        public const string CurrentRootNamespace = "http://instrument.example/version.11/GE.Healthcare.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";
        /// <summary>
        /// Both the URI prefix and the original CLR root must stay as they are, or documents
        /// written with them will no longer match on reading.
        /// </summary>
        private const string NamespaceVersion = "http://instrument.example/version.11/";
        private const string ClrNamespaceRootOriginal = "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";
        //do not change to ensure compatibility with the serialization names
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity";

        /// <summary>
        /// Parses Version with the invariant culture, so "11" yields 11 regardless of the machine's
        /// locale.
        /// </summary>
        public static int VersionNumber => int.Parse(Version, CultureInfo.InvariantCulture);
    }
}
