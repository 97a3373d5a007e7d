/*
 * Builds the Version15 naming strings from the one Version constant, so they all change together,
 * and exposes that version as an int.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity
{
    public static class VersionedEvaluationNamespaces
    {
        private const string Version = "15";
        /// <summary>
        /// Holds the same text as NamespaceVersion followed by ClrNamespaceRootOriginal. Because it
        /// is a public const, its value is copied into referencing assemblies at compile time, so
        /// those assemblies must be rebuilt after a change.
        /// </summary>
        public const string CurrentRootNamespace = "http://cydatra.solrato.solrato8k.version." + Version + 
            "/CydaTra.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";
        private const string NamespaceVersion = "http://cydatra.solrato.solrato8k.version." + Version + "/";
        private const string ClrNamespaceRootOriginal = "CydaTra.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";
        /// <summary>
        /// Must equal the namespace these Version15 classes live in
        /// ("Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity").
        /// Moving the classes without updating this breaks the match.
        /// </summary>
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions" +
                                               ".Version" + Version + ".EvalEntity";
        /// <summary>
        /// Parses "15" with the invariant culture on every call, which gives 15.
        /// </summary>
        public static int VersionNumber { get { return Int32.Parse(Version, CultureInfo.InvariantCulture); }}
    }
}
