/*
 * Supplies predefined names, purposes, read-only flags and compare indexes for classification
 * types, per application version, from an XML resource embedded in the assembly. The singleton
 * loads the resource once into a dictionary keyed by classification type and application version.
 * Each getter then looks up that key and falls back to an N/A entry when the key is absent.
 * GetName and GetPurpose prefer user-defined text when the caller passes it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    public sealed class PredefinedClassificationInfoProvider
    {
        /// <summary>
        /// Fallback used when a type and version pair has no entry: N/A texts, not read-only, and
        /// compare index -1.
        /// </summary>
        private static readonly ClassificationNameAndPurposeInfo InfoNotAvailable = new ClassificationNameAndPurposeInfo(
            "N/A",
            "N/A",
            false,
            -1);

        private PredefinedClassificationInfoProvider()
        {
            Dictionary = LoadClassificationNamesAndPurposes();
        }

        /// <summary>
        /// Created by the static initializer on first use of the class, so any error while loading
        /// the resource surfaces there as a TypeInitializationException.
        /// </summary>
        public static PredefinedClassificationInfoProvider Instance { get; } = new PredefinedClassificationInfoProvider();

        internal IReadOnlyDictionary<ClassificationTypeAndApplicationVersionKey, ClassificationNameAndPurposeInfo> Dictionary { get; }

        public string GetName(
            PredictionModelClassificationType classificationType,
            int applicationVersion,
            string userDefinedName)
        {
            // Null and empty user-defined names both fall back to the predefined name.
            if (!string.IsNullOrEmpty(userDefinedName))
            {
                return userDefinedName;
            }

            return GetInfo(classificationType, applicationVersion).PredefinedName;
        }

        public string GetPurpose(
            PredictionModelClassificationType classificationType,
            int applicationVersion,
            string userDefinedPurpose)
        {
            // Unlike GetName, only null falls back here; an empty user purpose is returned as the
            // empty string.
            return userDefinedPurpose ?? GetInfo(classificationType, applicationVersion).Purpose;
        }

        public bool GetIsReadOnly(PredictionModelClassificationType classificationType, int applicationVersion)
        {
            return GetInfo(classificationType, applicationVersion).IsReadOnly;
        }

        public int GetCompareIndex(PredictionModelClassificationType classificationType, int applicationVersion)
        {
            return GetInfo(classificationType, applicationVersion).CompareIndex;
        }

        public bool IsClassificationTypeAvailable(PredictionModelClassificationType classificationType, int applicationVersion)
        {
            // Exact lookup without the N/A fallback, so callers can tell whether the getters would
            // return real data.
            return Dictionary.ContainsKey(new ClassificationTypeAndApplicationVersionKey(classificationType, applicationVersion));
        }

        private static IReadOnlyDictionary<ClassificationTypeAndApplicationVersionKey, ClassificationNameAndPurposeInfo> LoadClassificationNamesAndPurposes()
        {
            var root = XDocument.Load(GetStream()).Root;
            if (root == null)
            {
                return null;
            }

            // Each element is expanded once per listed version; for example, applicationVersions
            // "1,2" yields two keys that share the same element. A missing attribute splits into
            // one empty string, which int.Parse rejects. The type attribute must name an enum
            // member exactly, and a repeated type and version pair makes ToDictionary throw.
            return root.Elements().SelectMany(
                    e => (e.Attribute("applicationVersions")?.Value ?? string.Empty)
                        .Split(',')
                        .Select(a => (element: e, applicationVersion: int.Parse(a, NumberStyles.Integer, CultureInfo.InvariantCulture))))
                .ToDictionary(
                    p => new ClassificationTypeAndApplicationVersionKey((PredictionModelClassificationType)Enum.Parse(typeof(PredictionModelClassificationType), p.element.Attribute("type")?.Value ?? string.Empty), p.applicationVersion),
                    p =>
                    {
                        var isReadOnlyElement = p.element.Element("isReadOnly");
                        var compareIndexElement = p.element.Element("compareIndex");
                        // Surrounding whitespace is trimmed from predefinedName and purpose. A
                        // missing isReadOnly element means false, and a missing compareIndex
                        // element means -1, matching the N/A entry.
                        return new ClassificationNameAndPurposeInfo(((string)p.element.Element("predefinedName")).Trim(), ((string)p.element.Element("purpose")).Trim(), isReadOnlyElement != null && (bool)isReadOnlyElement, compareIndexElement != null ? (int)compareIndexElement : -1);
                    });
        }

        private static Stream GetStream()
        {
            string ns = typeof(PredefinedClassificationInfoProvider).Namespace;
            if (string.IsNullOrEmpty(ns))
            {
                throw new InvalidOperationException("Namespace is empty.");
            }

            // Drops the last namespace segment, so ...EvaluationManagement.MachineLearning.Model
            // becomes ...EvaluationManagement.MachineLearning. It then appends
            // .Resources.PredefinedClassificationInfo.xml to form the manifest resource name.
            string assemblyNamespace = ns.Substring(0, ns.LastIndexOf('.'));
            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyNamespace + ".Resources.PredefinedClassificationInfo.xml");
            // A null stream means no resource of that name is embedded; throwing here stops the
            // load before null can reach XDocument.Load.
            if (stream == null)
            {
                throw new InvalidOperationException("Stream is null.");
            }

            return stream;
        }

        private ClassificationNameAndPurposeInfo GetInfo(PredictionModelClassificationType classificationType, int applicationVersion)
        {
            // Shared by all getters; an unknown pair gets InfoNotAvailable instead of an
            // exception.
            return Dictionary.TryGetValue(new ClassificationTypeAndApplicationVersionKey(classificationType, applicationVersion), out var info) ? info : InfoNotAvailable;
        }
    }
}
