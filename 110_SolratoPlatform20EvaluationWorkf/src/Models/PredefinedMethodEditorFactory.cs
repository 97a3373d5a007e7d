/*
 * Builds a PredefinedMethodEditorModel by wiring together a zip archive reader, a parser and a
 * saver. The archive reader gets the feature manager's available features and the archive
 * configuration key. The parser and saver share the data service provider given to the factory,
 * and the parser also gets the method file reader. Each call creates new reader, parser and saver
 * instances.
 */
using System.Runtime.CompilerServices;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.DataService;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models;
using Solrato.Platform20.Evaluation.Workflow.ViewModels;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    public class PredefinedMethodEditorFactory
    {
        private readonly PredefinedMethodFileReader _methodReader;
        private readonly IPredefinedMethodDataServiceProvider _predefinedMethodDataServiceProvider;
        /// <summary>
        /// A constant passed to every parser this factory creates, so all editors use the same
        /// parse mode.
        /// </summary>
        private const bool IsLazyParse = true;

        public PredefinedMethodEditorFactory(PredefinedMethodFileReader methodReader, IPredefinedMethodDataServiceProvider predefinedMethodDataServiceProvider)
        {
            _methodReader = methodReader;
            _predefinedMethodDataServiceProvider = predefinedMethodDataServiceProvider;
        }

        public PredefinedMethodEditorModel CreatePredefinedMethodEditorModel(IFeatureManager featureManager,
            string predefinedEvaluationMethodsArchiveConfigurationKey)
        {
            var zipArchiveReader = new PredefinedMethodZipArchiveReader(featureManager.AvailableFeatures, predefinedEvaluationMethodsArchiveConfigurationKey);
            var predefinedMethodParser = new PredefinedMethodParser(_methodReader, IsLazyParse, _predefinedMethodDataServiceProvider);
            var predefinedMethodSaver = new PredefinedMethodSaver(_predefinedMethodDataServiceProvider);

            return new PredefinedMethodEditorModel(zipArchiveReader, predefinedMethodParser, predefinedMethodSaver);
        }
    }
}
