/*
 * Wraps an evaluation in an EntityRoot and defines the version number and the namespace strings
 * for schema version 4. All of these strings are built from the single Version constant.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Solrato.Platform20.DAL.Entity.Version.Common;

    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class EvaluationEntityRoot : EntityRoot
    {
        public EvaluationEntity EvaluationEntity { get; set; }
    }
    
    public static class VersionedEvaluationNamespaces
    {
        private const string Version = "4";
        /// <summary>
        /// Parses the constant on every access. With the invariant culture, "4" always yields 4.
        /// </summary>
        public static int VersionNumber => int.Parse(Version, CultureInfo.InvariantCulture);
        
        /// <summary>
        /// Const concatenation is resolved at compile time, so it does not matter that the parts
        /// are declared below.
        /// </summary>
        public const string CurrentRootNamespace =
            NamespaceVersion + ClrNamespaceRootOriginal;
        private const string NamespaceVersion = "http://vendorcorp.example/solrato8k.version." + Version + "/";
        private const string ClrNamespaceRootOriginal = "Vendorcorp.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";

        /// <summary>
        /// Because this string is built from Version, changing Version also changes this name and
        /// VersionNumber.
        /// </summary>
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version" + Version + ".EvalEntity";
    }
}
