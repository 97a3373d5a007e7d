/*
 * Maps each machine-learning prediction model application type to its latest application version
 * number through a fixed read-only table.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.Services
{
	public static class MachineLearningApplicationTypeManager
	{
		private static readonly IReadOnlyDictionary<MachineLearningPredictionModelApplicationType, int>
			LatestMap = new Dictionary<MachineLearningPredictionModelApplicationType, int>
			{
				{ MachineLearningPredictionModelApplicationType.MultivariateCalibration, 1 },
				{ MachineLearningPredictionModelApplicationType.ConcentrationAndHandling, 2 }
			};

		public static int GetLatestApplicationVersion(MachineLearningPredictionModelApplicationType applicationType)
		{
			// The dictionary indexer throws KeyNotFoundException for a type missing from the
			// table; ConcentrationAndHandling, for example, yields 2.
			return LatestMap[applicationType];
		}
	}
}
