/*
 * Adds per-curve exclusion control to a marker provider. It gives the original excluded state of a
 * curve, lets an override be set, cleared, pushed or popped, and clears curve relationships.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public interface IKinMarkerProvider : IMarkerProvider
    {
        bool OriginalExcluded(IKey curveKey);
        void SetExcludedOverride(IKey curveKey, bool excludedOverride);
        void ClearExcludedOverride(IKey curveKey);
        void PushExcludedOverride(IKey curveKey, bool excludedOverride);
        bool PopExcludedOverride(IKey curveKey);
        void ClearCurveRelationships();
    }
}
