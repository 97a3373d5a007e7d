using System;
using System.Globalization;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity
{
    /// <summary>
    /// Defines major version of data contracts in this namespace to ensure interface stability
    /// </summary>
    public static class VersionedEvaluationNamespaces
    {
        //Don't forget to update the version number below whenever data contracts in this assembly are changed!!
        //But do not change the old version 17 contracts. Instead add new ones and change references in code to 18 namespace.
        //For evaluation data different major versions of namespaces are necessary because of data compatibility issues. 

        private const string Version = "18";

        /// <summary>
        /// Use this constant as root namespace for all data contracts in this version.
        /// </summary>
        public const string CurrentRootNamespace =
          NamespaceVersion + ClrNamespaceRootOriginal;

        /// <summary>
        /// Only the version segment changes between releases. Moving from "17" to "18" gives a new
        /// root, so contracts in the old root still load the data saved under it.
        /// </summary>
        private const string NamespaceVersion =
            "http://solrato." + "platform20.version." + Version + "/";

        /// <summary>
        /// Placed after the versioned prefix to form CurrentRootNamespace.
        /// </summary>
        private const string ClrNamespaceRootOriginal =
            "Solrato.Platform20." + "DAL.Entity.Version.Current.Evaluation.EvalEntity";

        /// <summary>
        /// Use this constant as base namespace for serialized data in binary files.
        /// </summary>
        public const string ClrNamespaceRoot = "Solrato.Platform20." + "DAL.Entity.Version.Current.Evaluation.EvalEntity";

        /// <summary>
        /// The number of this version.
        /// </summary>
        public static int VersionNumber { get { return Int32.Parse(Version, CultureInfo.InvariantCulture); } }
    }
}
