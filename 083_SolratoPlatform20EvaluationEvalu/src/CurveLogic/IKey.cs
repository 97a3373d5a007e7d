/*
 * A key that can render itself as a string.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public interface IKey
    {
        String AsString();
    }
}
