/*
 * Tells, for a run given by its Guid, whether the instrument type is Series1.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public interface IInstrumentTypeProvider
    {
        bool IsSeries1InstrumentType(Guid runId);
    }
}
