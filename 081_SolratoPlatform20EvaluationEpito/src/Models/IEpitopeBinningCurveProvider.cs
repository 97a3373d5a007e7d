/*
 * Contract for whatever supplies the curves to be evaluated.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public interface IEpitopeBinningCurveProvider
    {
        IEnumerable<ICurveModel> AllCurves { get; }
    }
}
