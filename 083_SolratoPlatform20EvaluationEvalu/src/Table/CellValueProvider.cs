using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    /// <summary>
    /// Delegate for providing cell const values for a given curve.
    /// </summary>
    public delegate IComparable CellValueProvider(ICurveModel curve);
}
