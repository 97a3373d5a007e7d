/*
 * Immutable prediction input that ties a row identifier and its feature vector to a grouping key,
 * exposed through IPredictInputWithKey.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
	using System.Collections.Generic;
	using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
	using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

	internal readonly struct PredictInputWithKey : IPredictInputWithKey
	{
		/// <summary>
		/// Only the references are stored, so later changes to the caller's feature list are seen
		/// through Features.
		/// </summary>
		public PredictInputWithKey(IRowIdentifier id, IReadOnlyList<float> features, IKey key)
		{
			this.Id = id;
			this.Features = features;
			this.Key = key;
		}

		public IRowIdentifier Id { get; }
		public IReadOnlyList<float> Features { get; }
		public IKey Key { get; }
	}
}
