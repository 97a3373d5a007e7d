/*
 * Supplies the version 14 constants: the serialization namespace for the root, the CLR namespace
 * of these classes, and the version number.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity
{
    using System.Globalization;

    public static class VersionedEvaluationNamespaces
    {
        public const string CurrentRootNamespace = "http://vendor.example/instrument.version.14/Vendor.Instrument.DAL.Entity.Version.Current.Evaluation.EvalEntity";

        private const string NamespaceVersion = "http://vendor.example/instrument.version.14/";
        
        private const string ClrNamespaceRootOriginal = "Vendor.Instrument.DAL.Entity.Version.Current.Evaluation.EvalEntity";

        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity";

        private const string Version = "14";

        /// <summary>
        /// Each read parses the private string with the invariant culture, which gives 14 whatever
        /// the current culture is.
        /// </summary>
        public static int VersionNumber
        {
            get { return int.Parse(VersionedEvaluationNamespaces.Version, CultureInfo.InvariantCulture); }
        }
    }
}
