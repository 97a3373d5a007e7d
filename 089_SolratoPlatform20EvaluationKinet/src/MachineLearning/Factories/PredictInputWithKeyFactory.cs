/*
 * Public entry point that lets callers outside this assembly build prediction inputs. It returns
 * the internal PredictInputWithKey struct boxed as IPredictInputWithKey.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Factories
{
	using System.Collections.Generic;
	using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
	using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

	public static class PredictInputWithKeyFactory
	{
		/// <summary>
		/// Arguments go straight to the struct constructor without checks, so null values are
		/// stored as given.
		/// </summary>
		public static IPredictInputWithKey Create(IRowIdentifier id, IReadOnlyList<float> features, IKey key) => new PredictInputWithKey(id, features, key) ;
	}
}
