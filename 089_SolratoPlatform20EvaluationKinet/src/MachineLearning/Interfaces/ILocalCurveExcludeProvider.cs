/*
 * Declares two operations on sequences of curve keys: one adds them to local exclusion and the
 * other removes them.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    internal interface ILocalCurveExcludeProvider
    {
        void AddExcludeCurveLocal(IEnumerable<IKey> curveKeys);

        void RemoveExcludeCurveLocal(IEnumerable<IKey> curveKeys);
    }
}
