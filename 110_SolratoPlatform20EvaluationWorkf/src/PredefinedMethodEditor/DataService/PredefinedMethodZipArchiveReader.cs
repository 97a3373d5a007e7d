/*
 * Opens a zip archive of predefined methods as a ZipTreeViewModel, either from a file named by an
 * app settings key and resolved against the application base directory, or from an explicit path.
 * Only entries whose names end in ".xml", compared case-insensitively, pass the filter given to
 * the model. The reader passes itself as the directory selection callback, whose handlers do
 * nothing, together with the available features.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.Resources.Components.ZipTreeView;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.DataService
{
    public class PredefinedMethodZipArchiveReader : IDirectorySelectionCallback
    {
        private readonly IEnumerable<Feature> _availableFeatures;
        private readonly string _predefinedEvaluationMethodsArchiveConfigurationKey;

        public PredefinedMethodZipArchiveReader(IEnumerable<Feature> availableFeatures, string predefinedEvaluationMethodsArchiveConfigurationKey)
        {
            _availableFeatures = availableFeatures;
            _predefinedEvaluationMethodsArchiveConfigurationKey = predefinedEvaluationMethodsArchiveConfigurationKey;
        }

        public ZipTreeViewModel OpenSystemPredefinedMethodZipArchive()
        {
            // If the key is missing from AppSettings, Get returns null and Path.Combine throws
            // ArgumentNullException.
            var fileName = ConfigurationManager.AppSettings.Get(_predefinedEvaluationMethodsArchiveConfigurationKey);
            var filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            return OpenPredefinedMethodZipArchive(filePath);
        }

        public ZipTreeViewModel OpenPredefinedMethodZipArchive(string filePath)
        {
            // The file is opened read-only with shared read, and the stream is disposed as soon as
            // the model has been constructed, so the model cannot read from it afterwards.
            using (var stream = new FileInfo(filePath).Open(FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return new ZipTreeViewModel(stream, IsXmlFile, true, this, _availableFeatures);
            }
        }

        private static bool IsXmlFile(string fileName)
        {
            return fileName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Selection and update notifications from the tree are ignored.
        /// </summary>
        public void FolderSelected(List<string> files)
        {
        }

        public void FoldersUpdated()
        {
        }
    }
}
