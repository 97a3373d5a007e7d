/*
 * Builds an AffinityScreenClassifier out of four separate pipelines, each made of a memory-based
 * train input provider, a memory-based model provider, a fast-forest classifier, a feature
 * provider and a sub-classifier. The providers created here go both into the classifiers and into
 * the returned object, so byte arrays assigned on the returned classifier reach the same instances
 * the classifiers use. One ExcludedOverrideProvider is shared by the curve exclude sub-classifier
 * and the returned classifier, and one four-slot ChainedProgress gives each classifier its own
 * progress slot.
 */
using Solrato.Platform20.Common.PersistenceClient;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer1;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer3;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using IIntelligentAnalysisDebugConfiguration =
    Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces.IIntelligentAnalysisDebugConfiguration;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers
{
    internal static class AffinityScreenClassifierFactory
    {
        public static AffinityScreenClassifier Create(ISeriesModelProvider seriesModelProvider,
            ISeriesDataModelFactory seriesDataModelFactory, IFitDataModelFactory fitDataModelFactory,
            ILocalCurveExcludeProvider localCurveExcludeProvider, IMachineLearningFitModelBuilder fitModelBuilder,
            IIntelligentAnalysisDebugConfiguration configuration,
            IMachineLearningLogHandler logHandler, IKinMarkerProvider kinMarkerProvider,
            IAffinityScreenClassificationInfoProvider classificationInfoProvider,
            IBaselineDifferenceCalculator baselineDifferenceCalculator,
            IBindingToReferenceProvider bindingToReferenceProvider)
        {
            // Each pipeline gets a separate instance, and the same reference is later passed to
            // the returned classifier so that its byte-array methods reach the data this pipeline
            // trains on.
            ITrainInputProvider affinityRangeTrainInputProvider =
                TrainInputProviderFactory.CreateMemoryBased(logHandler);
            ITrainInputProvider curveExcludeTrainInputProvider = TrainInputProviderFactory.CreateMemoryBased(logHandler);
            ITrainInputProvider constantRmaxTrainInputProvider = TrainInputProviderFactory.CreateMemoryBased(logHandler);
            ITrainInputProvider acceptRejectTrainInputProvider = TrainInputProviderFactory.CreateMemoryBased(logHandler);
            IModelProvider affinityRangeModelProvider = ModelProviderFactory.CreateMemoryBased();
            IModelProvider curveExcludeModelProvider = ModelProviderFactory.CreateMemoryBased();
            IModelProvider constantRmaxModelProvider = ModelProviderFactory.CreateMemoryBased();
            IModelProvider acceptRejectModelProvider = ModelProviderFactory.CreateMemoryBased();

            // The same instance goes to CurveExcludeSubClassifier and to the returned classifier,
            // which assigns and clears the override around each Train and Predict call.
            var excludedOverrideProvider =
                new ExcludedOverrideProvider(kinMarkerProvider, seriesModelProvider, logHandler);

            // One slot per classifier; the indexes passed to GetProgress below must stay within 0
            // to 3 and follow the chain order.
            var chainedProgress = new ChainedProgress(4);

            // Each classifier is given its own pipeline's train input and model providers and the
            // progress slot matching its position in the chain.
            IClassifier affinityRangeClassifier = new FastForestClassifierBuilder()
                .WithTrainInputProvider(affinityRangeTrainInputProvider).WithModelProvider(affinityRangeModelProvider)
                .WithProgress(chainedProgress.GetProgress(0)).WithLogHandler(logHandler).Build();
            IClassifier curveExcludeClassifier = new FastForestClassifierBuilder()
                .WithTrainInputProvider(curveExcludeTrainInputProvider).WithModelProvider(curveExcludeModelProvider)
                .WithProgress(chainedProgress.GetProgress(1)).WithLogHandler(logHandler).Build();
            IClassifier constantRmaxClassifier = new FastForestClassifierBuilder()
                .WithTrainInputProvider(constantRmaxTrainInputProvider).WithModelProvider(constantRmaxModelProvider)
                .WithProgress(chainedProgress.GetProgress(2)).WithLogHandler(logHandler).Build();
            IClassifier acceptRejectClassifier = new FastForestClassifierBuilder()
                .WithTrainInputProvider(acceptRejectTrainInputProvider).WithModelProvider(acceptRejectModelProvider)
                .WithProgress(chainedProgress.GetProgress(3)).WithLogHandler(logHandler).Build();

            // Feature providers take different dependencies; the curve exclude features are built
            // from kin markers alone.
            var affinityRangeFeatureProvider = new AffinityRangeFeatureProvider(seriesDataModelFactory);
            var curveExcludeFeatureProvider = new CurveExcludeFeatureProvider(kinMarkerProvider);
            var rmaxTypeFeatureProvider = new RmaxTypeFeatureProvider(seriesDataModelFactory, fitModelBuilder);
            var acceptRejectFeatureProvider = new AcceptRejectFeatureProvider(seriesDataModelFactory,
                fitDataModelFactory, classificationInfoProvider, fitModelBuilder);

            // All four sub-classifiers share seriesModelProvider and configuration; curve exclude
            // also receives the local exclude provider, the shared override provider and the kin
            // markers.
            var affinityRangeSubClassifier = new AffinityRangeSubClassifier(affinityRangeFeatureProvider,
                affinityRangeClassifier, seriesModelProvider, configuration);
            var curveExcludeSubClassifier = new CurveExcludeSubClassifier(curveExcludeFeatureProvider,
                curveExcludeClassifier, seriesModelProvider, seriesDataModelFactory, fitModelBuilder,
                localCurveExcludeProvider, excludedOverrideProvider, configuration, kinMarkerProvider);
            // The Rmax type pipeline runs on the constant Rmax classifier and its providers.
            var rmaxTypeSubClassifier = new RmaxTypeSubClassifier(rmaxTypeFeatureProvider, constantRmaxClassifier,
                seriesModelProvider, configuration);
            var acceptRejectSubClassifier = new AcceptRejectSubClassifier(acceptRejectFeatureProvider, acceptRejectClassifier,
                seriesModelProvider, configuration, baselineDifferenceCalculator, bindingToReferenceProvider);

            // Arguments must follow the constructor's parameter order; the four train input
            // providers share a type, as do the four model providers, so swapping two would still
            // compile but give a sub-classifier another pipeline's data.
            return new AffinityScreenClassifier(affinityRangeSubClassifier, curveExcludeSubClassifier,
                rmaxTypeSubClassifier, acceptRejectSubClassifier, affinityRangeTrainInputProvider,
                curveExcludeTrainInputProvider, constantRmaxTrainInputProvider, acceptRejectTrainInputProvider,
                affinityRangeModelProvider, curveExcludeModelProvider, constantRmaxModelProvider,
                acceptRejectModelProvider, excludedOverrideProvider, chainedProgress);
        }
    }
}
