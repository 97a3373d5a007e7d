using Solrato.Platform20.DAL.Entity.Version.Common;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity
{
    public static class VersionedEvaluationNamespaces
    {
        /// <summary>
        /// The version text is used both in ClrNamespaceRoot and by VersionNumber. Changing it
        /// moves the CLR namespace, so it must stay in step with the namespace of the classes.
        /// </summary>
        private const string Version = "10";

        /// <summary>
        /// NameSpace, that is used in the .xsd files
        /// </summary>
        public const string CurrentRootNamespace =
            "http://instrument.example/version.10/" + ClrNamespaceRootOriginal;

        private const string NamespaceVersion = "http://instrument.example/version.10/";
        private const string ClrNamespaceRootOriginal = "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";

        /// <summary>
        /// Namespace for class files in project
        /// </summary>
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version" + Version + ".EvalEntity";


        /// <summary>
        /// Convert the version number to an int
        /// </summary>
        public static int VersionNumber
        {
            // The invariant culture is used so the digits parse the same way under any locale. For
            // example, "10" gives 10.
            get { return int.Parse(Version, CultureInfo.InvariantCulture); }
        }
    }


    /// <summary>
    /// Top-level object for a version 10 evaluation file. It wraps the single EvaluationEntity that
    /// holds the evaluation item.
    /// </summary>
    public class EvaluationEntityRoot : EntityRoot
    {

        public EvaluationEntity EvaluationEntity { get; set; }
    }
}
