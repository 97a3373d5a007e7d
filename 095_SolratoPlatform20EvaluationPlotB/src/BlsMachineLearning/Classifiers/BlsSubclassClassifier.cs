/*
 * Reads the probabilities for one classification type from a shared BlsClassifierHelper. Predict
 * and Train finish without touching the helper, so GetProbability returns whatever the helper's
 * latest Predict stored at this type's position, or null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Classifiers {
	
	internal class BlsSubclassClassifier : IBlsClassifier {
		private readonly BlsClassifierHelper _helper;

		public bool IsTrainingDataRequiredForPrediction => _helper.IsTrainingDataRequiredForPrediction;
		
		internal BlsSubclassClassifier(BlsClassifierHelper helper, BlsClassificationTypes type) {
			_helper = helper;
			ClassifierType = type;
		}

		public float? GetProbability(IKey key) => _helper.GetProbability(key, ClassifierType);

		public async Task Predict(List<ICurveModel> curves) {
			await Task.Run(() => { });
		}

		public BlsClassificationTypes ClassifierType { get; }

		public async Task Train(List<ICurveModel> data) {
			await Task.Run(() => { });
		}
	}
}
