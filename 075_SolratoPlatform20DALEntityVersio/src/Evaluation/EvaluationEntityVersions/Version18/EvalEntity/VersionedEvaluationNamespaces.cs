using System.Globalization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity
{
    /// <summary>
    /// Defines the namespaces for each version of the Evaluation entity
    /// classes.
    /// <para/>
    /// NOTE: When adding a new version, the existing namespace strings
    ///       below MUST NOT BE ALTERED. Instead, a new namespace
    ///       definition must be created and set in CurrentRootNamespace.
    /// </summary>
    public static class VersionedEvaluationNamespaces
    {
        /// <summary>
        /// The version of the com.solrato Platform 2.0 evaluation DAL.
        /// </summary>
        private const string Version = "18";

        /// <summary>
        /// This is the namespace to use when constructing
        /// the evaluation item contract.
        /// </summary>
        public const string CurrentRootNamespace = NamespaceVersion + ClrNamespaceRootOriginal;

        /// <summary>
        /// The namespace prefix string shared by all versions of the evaluation DAL entities
        /// XML contracts.
        /// </summary>
        private const string NamespaceVersion = "http://solrato.platform20.version." + Version + "/";

        /// <summary>
        /// Base namespace within the Classes and assemblies for this entity.
        /// </summary>
        private const string ClrNamespaceRootOriginal = "Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity";

        /// <summary>
        /// The base CLR namespace for all evaluation entity Version 18 classes.
        /// </summary>
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity";

        /// <summary>
        /// Gets the version number of the current assembly.
        /// </summary>
        public static int VersionNumber
        {
            // Parses the Version constant on every read, so the number always matches the text
            // used in the contract namespace. With Version "18" this returns 18.
            get
            {
                // Invariant culture keeps the result independent of the machine's regional
                // settings. A Version text that is not a plain integer would throw FormatException
                // here on first access, not at compile time.
                return int.Parse(Version, CultureInfo.InvariantCulture);
            }
        }
    }
}
