/*
 * Builds the evaluation MainModel from the injected services and attaches a newly built
 * EvaluationLoader to the given connector. One EvaluationMethodFeatureChecker instance is shared
 * by the save manager, the main model and the loader. One EvaluationMethodSaveManager instance is
 * shared by the main model and the EvaluationFactory, so these objects work on the same state. The
 * main model is created before the loader because the loader takes it as two of its arguments.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Preferences;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Signing;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.Services;
using Solrato.Platform20.Evaluation.MainBusiness.Models;

namespace Solrato.Platform20.Evaluation.Models
{
    internal class MainModelFactory
    {
        /// <summary>
        /// isGxPMode goes to both MainModel and EvaluationFactory, while isDataIntegrationMode goes
        /// only to the factory.
        /// </summary>
        internal static MainModel CreateMainModel(
            IEvaluationDataManager dataManager,
            EvaluationLoaderConnector evaluationLoaderConnector,
            AssayManager assayManager,
            IReportPointGenerator reportPointGenerator,
            IDespiker despiker,
            CurveRelationshipsService curveRelationships,
            IFeatureManager featureManager,
            bool isGxPMode, 
            bool isDataIntegrationMode,
            IMachineLearningForEvaluationItemDataManager machineLearningForEvaluationDataManager,
            IMachineLearningForPredictionModelsEditorDataManager machineLearningForPredictionModelsEditorDataManager,
            IIntelligentAnalysisDebugConfiguration intelligentAnalysisDebugConfiguration, IServiceModeManager serviceModeManager,
            SigningModel signingModel, SignaturesPreferencesModel signaturesPreferencesModel)
        {
            var evaluationMethodFeatureChecker = new EvaluationMethodFeatureChecker(reportPointGenerator);
            var evaluationMethodSaveManager = new EvaluationMethodSaveManager(assayManager, dataManager, featureManager,
                evaluationMethodFeatureChecker);
            var mainModel = new MainModel(dataManager, evaluationMethodSaveManager, assayManager, featureManager,
                evaluationMethodFeatureChecker, signingModel, signaturesPreferencesModel, isGxPMode);

            // The same mainModel instance fills two loader parameters. Each call gives the factory
            // a new XyValuesBeforeDespikingModifier and passes null as its last argument.
            var evaluationLoader = new EvaluationLoader(
                new EvaluationFactory(dataManager, reportPointGenerator, despiker, curveRelationships,
                    evaluationMethodSaveManager, featureManager, isGxPMode, isDataIntegrationMode, machineLearningForEvaluationDataManager, machineLearningForPredictionModelsEditorDataManager,
                    intelligentAnalysisDebugConfiguration, serviceModeManager, new XyValuesBeforeDespikingModifier(), null), 
                featureManager,
                mainModel,
                mainModel,
                evaluationMethodFeatureChecker);

            // The loader is connected before returning, so callers get a model whose loader is
            // already attached to the connector.
            evaluationLoaderConnector.Connect(evaluationLoader);
            return mainModel;
        }
    }
}
