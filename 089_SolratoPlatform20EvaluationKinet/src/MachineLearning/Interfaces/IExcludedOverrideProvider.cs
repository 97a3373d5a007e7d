/*
 * Declares operations to assign or clear an exclusion override, or to refresh it to a given flag
 * for given curve keys.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    internal interface IExcludedOverrideProvider
    {
        void AssignOverride();
        void ClearOverride();
        void RefreshOverride(IEnumerable<IKey> curveKeys, bool excludedOverride);
    }
}
