/*
 * A curve point source that also carries an integer limit and its text.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource
{
    public interface ICurvePointSourceWithLimit : ICurvePointSource
    {
        Int32 LimitValue { get; }
        String LimitText { get; }
    }
}
