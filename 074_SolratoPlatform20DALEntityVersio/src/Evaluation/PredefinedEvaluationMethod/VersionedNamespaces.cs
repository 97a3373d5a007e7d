using System;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.PredefinedEvaluationMethod
{
    /// <summary>
    /// Contract namespace for prepared evaluation method files. It is versioned separately from the
    /// evaluation data namespace.
    /// </summary>
    public static class VersionedNamespaces
    {
        //Don't forget to update the version number below whenever data contracts in this assembly are changed!!
        private const string Version = "1";

        /// <summary>
        ///     Use this constant as root namespace for all data contracts in this version.
        /// </summary>
        public const string CurrentRootNamespace =
            NamespaceVersion + ClrNamespaceRootOriginal;

        /// <summary>
        /// Constants may refer to ones declared further down, because they are resolved at compile
        /// time.
        /// </summary>
        private const string NamespaceVersion =
            "http://examplelabs.example/solrato.solrato8k.version." + Version + "/";

        private const string ClrNamespaceRootOriginal =
            "Examplelabs.Solrato.DAL.Entity." +
            "Version.Current.Evaluation.PredefinedEvaluationMethod";


        /// <summary>
        ///     Use this constant as base namespace for serialized data in binary files.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public const string ClrNamespaceRoot =
            "Solrato.Platform20." + "DAL.Entity.Version.Current.Evaluation.PredefinedEvaluationMethod";

        /// <summary>
        ///     The number of this version.
        /// </summary>
        public static int VersionNumber { get { return Int32.Parse(Version, CultureInfo.InvariantCulture); } }
    }
}
