/*
 * Callers that hold an IDespiker can pass this one to skip spike reduction and range widening
 * without checking for null.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    /// <summary>
    /// Null-object despiker: it reports no range and every reduction returns the input curve
    /// unchanged.
    /// </summary>
    public class NoDespiker : IDespiker
    {
        public float[] GetDespikerRange(IReadOnlyList<float> xValues, InjectionsModel injectionsModel, float xAdjustment)
        {
            // An empty array means no x value falls inside a despiker range, so a caller that
            // blanks such points marks none.
            return new float[0];
        }

        public XyPair ReduceInjectionSpikes(XyPair curve, InjectionsModel injectionsModel, float xAdjustment)
        {
            // The same instance is returned, not a copy.
            return curve;
        }

        public XyPair ReduceInjectionSpikes(XyPair curve, IEnumerable<IInjectionModel> injectionModels)
        {
            return curve;
        }

        public XyPair ReduceInjectionSpikes(XyPair curve, IEnumerable<IInjectionModel> injectionModels, SubInjectionFilter subInjectionFilter)
        {
            return curve;
        }
    }
}
