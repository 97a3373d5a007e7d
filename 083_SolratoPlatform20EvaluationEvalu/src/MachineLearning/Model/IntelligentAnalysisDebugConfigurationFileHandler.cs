/*
 * Reads and writes an XML file of per-database debug settings for intelligent analysis, and picks
 * the settings for one database alias. LoadConfigurationFile turns each child of the root into a
 * settings object, keyed case-insensitively by its databaseAlias attribute. GetConfiguration picks
 * the entry for the requested alias, or else the alias-less default. SaveConfigurationFile writes
 * the same layout back. Errors while reading the file are caught: a missing file gives an empty
 * dictionary and a bad file gives null, and both end in all options disabled.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Common.ProgramData;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    public static class IntelligentAnalysisDebugConfigurationFileHandler
    {
        /// <summary>
        /// Default location of the file, in the folder returned by Folders.Solrato(); the path is
        /// computed once, when the class is first used.
        /// </summary>
        public static string IntelligentAnalysisDebugFileName { get; } =
            Path.Combine(Platform20.Common.ProgramData.Folders.Solrato(), @"IntelligentAnalysisDebug.config");

        public static IIntelligentAnalysisDebugConfiguration LoadConfiguration(string fileName, string databaseAlias)
        {
            // Reads the whole file on every call; no result is cached between calls.
            return GetConfiguration(LoadConfigurationFile(fileName), databaseAlias);
        }

        public static IIntelligentAnalysisDebugConfiguration CreateConfigurationWithAllOptionsDisabled()
        {
            return new IntelligentAnalysisDebugConfiguration(false, string.Empty, false, false);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is more important that the software does not crash than reading the debug configuration. It is for internal use only.")]
        public static IReadOnlyDictionary<string, IIntelligentAnalysisDebugConfiguration> LoadConfigurationFile(string fileName)
        {
            // A missing file is treated as normal: the empty case-insensitive dictionary makes
            // GetConfiguration fall back to all options disabled.
            if (!File.Exists(fileName))
            {
                return new Dictionary<string, IIntelligentAnalysisDebugConfiguration>(StringComparer.OrdinalIgnoreCase);
            }

            try
            {
                // Every child element becomes one entry, whatever its element name. A section
                // without databaseAlias is keyed by the empty string and becomes the default for
                // all aliases. Two sections with the same alias, ignoring case, make ToDictionary
                // throw, and the catch turns that into null.
                return XElement.Load(fileName).Elements().ToDictionary(
                    s => s.Attribute("databaseAlias")?.Value ?? string.Empty,
                    s => (IIntelligentAnalysisDebugConfiguration)new IntelligentAnalysisDebugConfiguration(
                        GetBooleanValue(s, nameof(IntelligentAnalysisDebugConfiguration.AutoExportTrainPredict)),
                        GetValue(s, nameof(IntelligentAnalysisDebugConfiguration.AutoExportTrainPredictFolder)),
                        GetBooleanValue(s, nameof(IntelligentAnalysisDebugConfiguration.DistinctDistanceToTrainingDataProbabilities)),
                        GetBooleanValue(s, nameof(IntelligentAnalysisDebugConfiguration.IsMachineLearningServiceModeMenuVisible))),
                    StringComparer.OrdinalIgnoreCase);
            }
            catch
            {
                // Malformed XML, duplicate aliases and I/O errors all end here; null tells
                // GetConfiguration to return the all-disabled settings.
                return null;
            }
        }

        public static void SaveConfigurationFile(string fileName, IReadOnlyDictionary<string, IIntelligentAnalysisDebugConfiguration> configurationDictionary)
        {
            // Null means there is nothing to save, so an existing file is left untouched.
            if (configurationDictionary == null)
            {
                return;
            }

            // Any previous file is removed before the new document is written.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            // Sections are written sorted by alias. Each setting becomes an add element with key
            // and value attributes, the same shape GetValue reads. Booleans are written as true or
            // false, which bool.TryParse reads back.
            new XElement("configuration",
                    configurationDictionary.OrderBy(p => p.Key).Select(s => new XElement("section",
                        new XAttribute("databaseAlias", s.Key),
                        new XElement("add",
                            new XAttribute("key", nameof(IntelligentAnalysisDebugConfiguration.AutoExportTrainPredict)),
                            new XAttribute("value", s.Value.AutoExportTrainPredict)),
                        new XElement("add",
                            new XAttribute("key", nameof(IntelligentAnalysisDebugConfiguration.AutoExportTrainPredictFolder)),
                            new XAttribute("value", s.Value.AutoExportTrainPredictFolder)),
                        new XElement("add",
                            new XAttribute("key", nameof(IntelligentAnalysisDebugConfiguration.DistinctDistanceToTrainingDataProbabilities)),
                            new XAttribute("value", s.Value.DistinctDistanceToTrainingDataProbabilities)),
                        new XElement("add",
                            new XAttribute("key", nameof(IntelligentAnalysisDebugConfiguration.IsMachineLearningServiceModeMenuVisible)),
                            new XAttribute("value", s.Value.IsMachineLearningServiceModeMenuVisible)))))
                .Save(fileName);
        }

        private static IIntelligentAnalysisDebugConfiguration GetConfiguration(IReadOnlyDictionary<string, IIntelligentAnalysisDebugConfiguration> configurationDictionary, string databaseAlias)
        {
            if (configurationDictionary == null)
            {
                return CreateConfigurationWithAllOptionsDisabled();
            }

            // Tries the exact alias first, then the alias-less default. For example, for alias
            // "Lab" with entries "lab" and "", the result is "lab", because keys from
            // LoadConfigurationFile compare ignoring case.
            foreach (string alias in new[] { databaseAlias, string.Empty })
            {
                if (configurationDictionary.TryGetValue(alias, out IIntelligentAnalysisDebugConfiguration configuration))
                {
                    return configuration;
                }
            }

            return CreateConfigurationWithAllOptionsDisabled();
        }

        private static bool GetBooleanValue(XContainer section, string key)
        {
            // Absent, empty or unparsable values such as "yes" all read as false; only text that
            // bool.TryParse accepts as true, such as "True", gives true.
            return bool.TryParse(GetValue(section, key), out bool parsedValue) && parsedValue;
        }

        private static string GetValue(XContainer section, string key)
        {
            // Finds the first child whose key attribute matches, ignoring case, and returns its
            // value attribute. A missing child, key match or value yields the empty string rather
            // than null.
            return section?.Elements().FirstOrDefault(a => string.Equals(a.Attribute("key")?.Value, key, StringComparison.OrdinalIgnoreCase))?.Attribute("value")?.Value ?? string.Empty;
        }
    }
}
