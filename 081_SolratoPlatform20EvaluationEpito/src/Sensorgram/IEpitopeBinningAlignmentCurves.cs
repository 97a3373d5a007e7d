/*
 * Declares a getter method and a setter method for the curves used for epitope binning alignment.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram
{
    public interface IEpitopeBinningAlignmentCurves
    {
        IEnumerable<ICurveModel> AlignmentCurves();
        void SetAlignmentCurves(IEnumerable<ICurveModel> curves);
    }
}
