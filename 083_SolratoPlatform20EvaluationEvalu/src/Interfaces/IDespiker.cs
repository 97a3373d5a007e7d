/*
 * Reduces injection spikes in an x/y curve, with overloads taking an injections model and x
 * offset, injection models, or those models plus a sub-injection filter.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IDespiker
    {
        /// <summary>
        /// Returns a float array rather than a curve; its inputs match the first
        /// ReduceInjectionSpikes overload.
        /// </summary>
        float[] GetDespikerRange(IReadOnlyList<float> xValues, InjectionsModel injectionsModel, float xAdjustment);
        XyPair ReduceInjectionSpikes(XyPair curve, InjectionsModel injectionsModel, float xAdjustment);

        XyPair ReduceInjectionSpikes(XyPair curve, IEnumerable<IInjectionModel> injectionModels);

        XyPair ReduceInjectionSpikes(
            XyPair curve,
            IEnumerable<IInjectionModel> injectionModels,
            SubInjectionFilter subInjectionFilter);
    }
}
