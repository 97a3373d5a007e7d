using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    /// <summary>
    /// Gives the key of the curve group a curve belongs to.
    /// </summary>
    public interface IEpitopeBinningGroupKeyProvider
    {
        string GetGroupKey(IKey curveKey);
    }
}
