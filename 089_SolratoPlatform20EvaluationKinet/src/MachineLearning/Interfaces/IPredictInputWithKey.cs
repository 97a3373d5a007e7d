/*
 * Prediction input that also exposes its features as a property and carries the key of its item.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    public interface IPredictInputWithKey : IPredictInput, IFeaturesAsProperty
    {
        IKey Key { get; }
    }
}
