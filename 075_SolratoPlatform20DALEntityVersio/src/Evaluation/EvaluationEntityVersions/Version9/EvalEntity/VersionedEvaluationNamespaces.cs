/*
 * Keeps the version number and namespace strings for these entities as constants. ClrNamespaceRoot
 * matches the namespace these types are declared in, so moving the types means updating it.
 */
using System.Globalization;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity
{
    public static class VersionedEvaluationNamespaces
    {
        private const string Version = "9";
        public const string CurrentRootNamespace = "http://instrument.example/version.9/Instrument.Software.DAL.Entity.Version.Current.Evaluation.EvalEntity";
        private const string NamespaceVersion = "http://instrument.example/version.9/";
        private const string ClrNamespaceRootOriginal = "Instrument.Software.DAL.Entity.Version.Current.Evaluation.EvalEntity";
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity";

        /// <summary>
        /// Parses the Version string with the invariant culture on each access, so "9" yields 9.
        /// </summary>
        public static int VersionNumber => int.Parse(Version, CultureInfo.InvariantCulture);
    }
}
