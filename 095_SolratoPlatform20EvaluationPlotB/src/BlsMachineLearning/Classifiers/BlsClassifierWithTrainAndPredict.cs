/*
 * Binds one classification type to a shared BlsClassifierHelper and forwards training, prediction
 * and probability lookup to it with that type, so classifiers that share one helper also share its
 * cached probabilities.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Classifiers {
	internal class BlsClassifierWithTrainAndPredict : IBlsClassifier {
		private readonly BlsClassifierHelper _helper;

		public bool IsTrainingDataRequiredForPrediction => _helper.IsTrainingDataRequiredForPrediction;


		internal BlsClassifierWithTrainAndPredict(BlsClassifierHelper helper, BlsClassificationTypes type) {
			_helper = helper;
			ClassifierType = type;
		}

		public float? GetProbability(IKey key) => _helper.GetProbability(key, ClassifierType);

		public async Task Predict(List<ICurveModel> curves) {
			await _helper.Predict(curves, ClassifierType);
		}

		public BlsClassificationTypes ClassifierType { get; }

		public async Task Train(List<ICurveModel> data) {
			await _helper.Train(data, ClassifierType);
		}
	}
}
