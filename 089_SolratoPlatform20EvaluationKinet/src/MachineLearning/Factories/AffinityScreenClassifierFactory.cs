/*
 * Builds the affinity screen classifier out of three parallel classification chains: curve
 * exclusion, constant Rmax and accept/reject. Each chain gets its own in-memory training-input
 * provider, in-memory model provider and fast-forest classifier, plus a feature provider and a
 * sub-classifier that wraps them. All chains share the series model provider, configuration and
 * log handler. One three-slot progress object is split so each classifier reports into its own
 * slot. The returned classifier receives the sub-classifiers and also the raw providers, the
 * override provider and the progress, so it can reach each chain's training input and models
 * directly.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.SubSteps;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Factories
{
   internal static class AffinityScreenClassifierFactory
   {
      public static AffinityScreenClassifier Create(ISeriesModelProvider seriesModelProvider,
                                                    ISeriesDataModelFactory seriesDataModelFactory,
                                                    IFitDataModelFactory fitDataModelFactory,
                                                    ILocalCurveExcludeProvider localCurveExcludeProvider,
                                                    IMachineLearningFitModelCreator fitModelCreator,
                                                    IMachineLearningConfiguration configuration,
                                                    IMachineLearningLogHandler logHandler)
      {
         // Only the accept/reject feature provider uses this blanks standard-deviation calculator.
         // It reads blank curves through the same series model provider the sub-classifiers use.
         var calculator = new StandardDeviationBlanksCalculator(seriesModelProvider);

         // Each chain gets a separate training-input store. Sharing one would mix training rows of
         // different classification targets.
         var curveExcludeTrainInputProvider = TrainInputProviderFactory.CreateMemoryBased(logHandler);
         var constantRmaxOkTrainInputProvider = TrainInputProviderFactory.CreateMemoryBased(logHandler);
         var acceptRejectOkTrainInputProvider = TrainInputProviderFactory.CreateMemoryBased(logHandler);

         // The model stores are in memory and one per chain, matching the training-input stores
         // above. The same instances are handed to the returned classifier, so it holds the same
         // stores the classifiers use.
         var curveExcludeModelProvider = ModelProviderFactory.CreateMemoryBased();
         var constantRmaxOkModelProvider = ModelProviderFactory.CreateMemoryBased();
         var acceptRejectOkModelProvider = ModelProviderFactory.CreateMemoryBased();

         // The override provider is shared by the curve-exclude sub-classifier and the returned
         // classifier.
         var overrideProvider = new ExcludedOverrideProvider(seriesModelProvider, logHandler);

         // The slot count of three matches the indices 0 to 2 used below, so adding a chain needs
         // a larger count and a new index.
         var progress = new ChainedProgress(3);

         // Chain order is curve exclude (slot 0), constant Rmax (slot 1), accept/reject (slot 2).
         // Each classifier is paired with its own training-input and model provider.
         var curveExcludeClassifier = FastForestClassifierFactory.Create(curveExcludeTrainInputProvider, curveExcludeModelProvider, progress.GetProgress(0), logHandler);
         var constantRmaxOkClassifier = FastForestClassifierFactory.Create(constantRmaxOkTrainInputProvider, constantRmaxOkModelProvider, progress.GetProgress(1), logHandler);
         var acceptRejectClassifier = FastForestClassifierFactory.Create(acceptRejectOkTrainInputProvider, acceptRejectOkModelProvider, progress.GetProgress(2), logHandler);

         // The curve-exclude and constant-Rmax features come from series data plus newly created
         // fit models. Accept/reject features instead use existing fit data and the blanks
         // standard deviation.
         var curveExcludeFeatureProvider = new CurveExcludeFeatureProvider(seriesDataModelFactory, fitModelCreator);
         var constantRmaxFeatureProvider = new ConstantRmaxFeatureProvider(seriesDataModelFactory, fitModelCreator);
         var acceptRejectFeatureProvider = new AcceptRejectFeatureProvider(seriesDataModelFactory, fitDataModelFactory, calculator);

         // Only the curve-exclude sub-classifier also gets the local curve-exclude provider and
         // the override provider.
         var curveExcludeSubClassifier = new CurveExcludeSubClassifier(curveExcludeFeatureProvider, curveExcludeClassifier, seriesModelProvider, localCurveExcludeProvider, overrideProvider, configuration);
         var constantRmaxSubClassifier = new ConstantRmaxSubClassifier(constantRmaxFeatureProvider, constantRmaxOkClassifier, seriesModelProvider, configuration);
         var acceptRejectSubClassifier = new AcceptRejectSubClassifier(acceptRejectFeatureProvider, acceptRejectClassifier, seriesModelProvider, configuration);

         // The argument order must match the AffinityScreenClassifier constructor: three
         // sub-classifiers, then three training-input providers, then three model providers, each
         // in the order curve exclude, constant Rmax, accept/reject.
         return new AffinityScreenClassifier(curveExcludeSubClassifier,
                                             constantRmaxSubClassifier,
                                             acceptRejectSubClassifier,
                                             curveExcludeTrainInputProvider,
                                             constantRmaxOkTrainInputProvider,
                                             acceptRejectOkTrainInputProvider,
                                             curveExcludeModelProvider,
                                             constantRmaxOkModelProvider,
                                             acceptRejectOkModelProvider,
                                             overrideProvider,
                                             progress);
      }
   }
}
