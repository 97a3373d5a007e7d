/*
 * Wraps one classifier and one data provider so curves can be trained on and predicted, and caches
 * the class probabilities for each curve so they can be looked up later. Train and Predict both
 * wrap each curve in a BlsFeatureAndLabelDataProvider with its run name, let the data provider
 * turn these into input rows, and pass the rows to the classifier. Predict then stores each
 * output's probability list under a string key built from the output key. GetProbability reads
 * from that cache, so it returns null until a Predict call has covered the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.DataProviders;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Classifiers {
	public class TrainData {
		public ICurveModel Curve { get; set; }
		public List<bool> Labels { get; set; }
	}
	public class BlsClassifierHelper {
		public List<BlsClassificationTypes> ClassifierTypes;
		/// <summary>
		/// Probabilities for each prediction key, in the order of ClassifierTypes; rebuilt on every
		/// Predict.
		/// </summary>
		private readonly Dictionary<IKey, List<float>> _curveIdPredictionMap;
		private readonly IReferenceCurveProvider _referenceCurveProvider;
		private readonly IMachineLearningCurves _curvesProvider;
		private readonly IRunNameProvider _runNameProvider;
		private readonly IMachineLearningConfiguration _configuration;

		public IClassifier Classifier { get; }
		public IBlsDataProvider DataProvider { get; }
		public bool IsTrainingDataRequiredForPrediction => Classifier.IsTrainingDataRequiredForPrediction;


		public BlsClassifierHelper(
			List<BlsClassificationTypes> classifierTypes,
			IClassifier classifier,
			IBlsDataProvider dataProvider,
			IReferenceCurveProvider referenceCurveProvider,
			IMachineLearningCurves curvesProvider,
			IRunNameProvider runNameProvider,
			IMachineLearningConfiguration configuration) {
			Classifier = classifier;
			DataProvider = dataProvider;
			ClassifierTypes = classifierTypes;
			_curveIdPredictionMap = new Dictionary<IKey, List<float>>();
			_referenceCurveProvider = referenceCurveProvider;
			_curvesProvider = curvesProvider;
			_runNameProvider = runNameProvider;
			_configuration = configuration;
		}

		public async Task Predict(List<ICurveModel> curves, BlsClassificationTypes type) {
			// Clearing first drops earlier probabilities for curves left out of this call and
			// keeps Add below from meeting keys from a previous run; a key repeated within one
			// output still makes Add throw.
			_curveIdPredictionMap.Clear();

			var featureAndLabelDataProviders = new List<IFeatureAndLabelDataProvider>();

			foreach (var curve in curves) {
				featureAndLabelDataProviders.Add(new BlsFeatureAndLabelDataProvider(curve, _referenceCurveProvider, _curvesProvider, _runNameProvider.RunName(curve)));
			}

			var predictInputData = DataProvider.CalculatePredictData(featureAndLabelDataProviders);
			var output = await Classifier.Predict(predictInputData);

			foreach (var item in output) {
				_curveIdPredictionMap.Add(new StringKey(item.Key.ToString()), item.Probabilities.ToList());
			}

			// The input rows and the classifier output are both handed to DebugHelper, along with
			// the export flag from the configuration.
			await DebugHelper.Serialize(_configuration.AutoExportTrainPredict, "BLS", "Predict_" + BlsClassificationDisplayName.ToDisplayName(type), DataProvider.LabelNames, DataProvider.FeatureNames, predictInputData, output);
		}

		public float? GetProbability(IKey key, BlsClassificationTypes type) {
			// The type's position in ClassifierTypes picks the entry in the stored list, e.g. with
			// types [Binder, X] and a stored list [0.9, 0.2], X gives 0.2.
			var index = ClassifierTypes.IndexOf(type);

			if (_curveIdPredictionMap.ContainsKey(key)) {
				return _curveIdPredictionMap[key][index];
			}

			return null;
		}

		public async Task Train(List<ICurveModel> data, BlsClassificationTypes type) {
			var featureAndLabelDataProviders = new List<IFeatureAndLabelDataProvider>();

			foreach (var curve in data) {
				featureAndLabelDataProviders.Add(new BlsFeatureAndLabelDataProvider(curve, _referenceCurveProvider, _curvesProvider, _runNameProvider.RunName(curve)));
			}

			var trainInputData = DataProvider.CalculateTrainingData(featureAndLabelDataProviders);
			// The training rows are exported before the classifier is trained.
			await DebugHelper.Serialize(_configuration.AutoExportTrainPredict, "BLS", "Train_" + BlsClassificationDisplayName.ToDisplayName(type), DataProvider.LabelNames, DataProvider.FeatureNames, trainInputData);

			await Classifier.Train(trainInputData);
		}
	}
}
