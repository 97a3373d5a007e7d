using System.Collections.Generic;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    /// <summary>
    /// Null-object despiker: it reports no range and every reduction returns an empty curve, not
    /// the input, so a subtraction run with it yields no points.
    /// </summary>
    public class NoDespiker : IDespiker
    {
        public float[] GetDespikerRange(IReadOnlyList<float> xValues, InjectionsModel injectionsModel, float xAdjustment)
        {
            return new float[0];
        }

        public XyPair ReduceInjectionSpikes(XyPair curve, InjectionsModel injectionsModel, float xAdjustment)
        {
            return new XyPair(new float[0], new double[0]);
        }

        public XyPair ReduceInjectionSpikes(XyPair curve, IEnumerable<IInjectionModel> injectionModels)
        {
            return new XyPair(new float[0], new double[0]);
        }

        public XyPair ReduceInjectionSpikes(XyPair curve, IEnumerable<IInjectionModel> injectionModels, SubInjectionFilter subInjectionFilter)
        {
            return new XyPair(new float[0], new double[0]);
        }
    }
}
