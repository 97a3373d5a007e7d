/*
 * Assembles a BlsMachineLearningModel from two separate fast-forest classifiers that share one
 * feature calculation provider. The first backs a binder classifier and a subclass classifier for
 * each remaining trainable class except SuperStoichiometric, all through one shared helper. The
 * second serves only SuperStoichiometric and uses its own super-stoichiometric data form provider.
 * Each classifier reports to its own slot of a two-slot ChainedProgress. The model is built last
 * and then set as the labels provider of both data providers, which needs that order because the
 * providers exist before the model does.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Classifiers;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.DataProviders;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{

    public static class BlsMachineLearningFactory
    {
        public static BlsMachineLearningModel CreateModel(
            BlsMachineLearningEntity entity,
            IMachineLearningCurves curvesProvider,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider,
            IReferenceCurveProvider referenceCurveProvider, 
            IAdjustedReportPointProvider adjustedDataProvider, 
            PlotSensorgramChartSettingsModel plotSensorgramChartSettingsModel,
            IRunNameProvider runNameProvider,
            IMachineLearningConfiguration configuration,
            IBoundaryLevelProvider boundaryLevelProvider)
        {
            // All enum values except NoClassification and SuperStoichiometric; SuperStoichiometric
            // gets its own classifier further down.
            var listOfClassesToTrain = AllClassesToTrainExceptDominatingClasses();

            // Two slots: slot 0 reports binder-classifier progress and slot 1 reports
            // super-stoichiometric progress.
            var chainedProgress = new ChainedProgress(2);

            var featureCalculationProvider = new BlsFeatureCalculationProvider(adjustedDataProvider, referenceCurveProvider);

            var binderDataProvider = new BlsDataProvider(new BlsDataBinderFormProvider(featureCalculationProvider));

            // With this false, CreateClassifier passes a null distance calculator, so
            // calculateHashCode and the distinct-probabilities setting only take effect if this is
            // switched on.
            bool useDistanceToTrainingDataCalculator = false;
            bool calculateHashCode = configuration.AutoExportTrainPredict;
            var (binderClassifier, binderTrainInputProvider, binderModelProvider) = CreateClassifier(useDistanceToTrainingDataCalculator, chainedProgress.GetProgress(0), calculateHashCode, configuration.DistinctDistanceToTrainingDataProbabilities);

            var binderClassifierHelper = new BlsClassifierHelper(listOfClassesToTrain, binderClassifier, binderDataProvider, referenceCurveProvider, curvesProvider, runNameProvider, configuration);





            var subclassClassifiers = new List<IBlsClassifier>();

            // Binder gets the train-and-predict wrapper around the shared helper; the other
            // classes below reuse that same helper.
            subclassClassifiers.Add(new BlsClassifierWithTrainAndPredict(binderClassifierHelper, BlsClassificationTypes.Binder));

            // Works on a copy so removing Binder does not change listOfClassesToTrain, which the
            // binder helper already holds.
            var classesToTrainExceptBinder = listOfClassesToTrain.ToList();
            classesToTrainExceptBinder.Remove(BlsClassificationTypes.Binder);
            foreach (var classificationType in classesToTrainExceptBinder)
            {
                subclassClassifiers.Add(new BlsSubclassClassifier(binderClassifierHelper, classificationType));
            }

            // A second call gives separate memory-based train-input and model stores, so
            // super-stoichiometric data is kept apart from the binder stores.
            var (superStoichiometricClassifier,
                superStoichiometricTrainInputProvider,
                superStoichiometricModelProvider) = CreateClassifier(useDistanceToTrainingDataCalculator, chainedProgress.GetProgress(1), calculateHashCode, configuration.DistinctDistanceToTrainingDataProbabilities);

            var dominatingDataFormProvider = new BlsDataSuperStoichiometricProvider(featureCalculationProvider, new BlsFeatureCollectionProvider(curvesProvider, referenceCurveProvider, runNameProvider));

            var dominatingDataProvider = new BlsDataProvider(dominatingDataFormProvider);

            // The helper is limited to one class, SuperStoichiometric, and reads data through the
            // super-stoichiometric data provider.
            var superStoichiometricClassifierHelper = new BlsClassifierHelper(
                new List<BlsClassificationTypes> { BlsClassificationTypes.SuperStoichiometric },
                superStoichiometricClassifier,
                dominatingDataProvider,
                referenceCurveProvider,
                curvesProvider,
                runNameProvider,
                configuration);

            subclassClassifiers.Add(new BlsClassifierWithTrainAndPredict(superStoichiometricClassifierHelper, BlsClassificationTypes.SuperStoichiometric));




            // Both classifiers' train-input and model providers are passed in, together with the
            // progress object whose slots the classifiers report to.
            var blsMachineLearningViewModel = new BlsMachineLearningModel(
                entity,
                subclassClassifiers,
                curvesProvider,
                variableAndResponseInjectionProvider,
                chainedProgress,
                binderTrainInputProvider,
                superStoichiometricTrainInputProvider,
                binderModelProvider,
                superStoichiometricModelProvider,
                plotSensorgramChartSettingsModel,
                boundaryLevelProvider,
                featureCalculationProvider);


            // Labels can only be wired now because the model itself supplies them and did not
            // exist when the data providers were created.
            binderDataProvider.SetLabelsProvider(blsMachineLearningViewModel);
            dominatingDataProvider.SetLabelsProvider(blsMachineLearningViewModel);


            return blsMachineLearningViewModel;
        }




        /// <summary>
        /// Returns the classifier together with its own train-input and model providers so the
        /// caller can pass them on to the model.
        /// </summary>
        private static (IClassifier Classifier, ITrainInputProvider trainInput, IModelProvider modelProvider) CreateClassifier(bool useDistanceToTrainingDataCalculator, IProgress<double> progress, bool calculateHashCode, bool distinctProbabilities)
        {
            var trainInputProvider = TrainInputProviderFactory.CreateMemoryBased();
            var modelProvider = ModelProviderFactory.CreateMemoryBased();

            var trainInputForFakeClassifier = new byte[0][]; // create fake input necessary for FastForestClassifier creation work.
            // An empty set of byte arrays is assigned before the classifier is created.
            trainInputProvider.AssignByteArrays(trainInputForFakeClassifier);

            // Only when enabled is the calculator built over the same train-input provider that
            // the classifier uses.
            var distanceToTrainingDataCalculator = useDistanceToTrainingDataCalculator ? DistanceToTrainingDataCalculatorFactory.Create(trainInputProvider, new[] { 0 }, 3, calculateHashCode, distinctProbabilities) : null;
            return (FastForestClassifierFactory.Create(trainInputProvider, modelProvider, distanceToTrainingDataCalculator, progress), trainInputProvider, modelProvider);
        }

        public static List<BlsClassificationTypes> AllClassesToTrain()
        {
            // Every value of the enum is listed; removing NoClassification leaves only classes
            // that can be trained.
            var list = Enum.GetValues(typeof(BlsClassificationTypes)).Cast<BlsClassificationTypes>().ToList();
            list.Remove(BlsClassificationTypes.NoClassification);
            return list;
        }



        public static List<BlsClassificationTypes> AllClassesToTrainExceptDominatingClasses()
        {
            // SuperStoichiometric is handled by its own classifier, so it is removed from the base
            // list.
            var list = AllClassesToTrain();
            list.Remove(BlsClassificationTypes.SuperStoichiometric);
            return list;
        }
    }
}
