/*
 * Contract for logging that the curve with a given key was excluded or included.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail
{
    public interface ICurveExcludeAuditTrailLogger
    {
        void LogCurveExcluded(IKey curveKey);

        void LogCurveIncluded(IKey curveKey);
    }
}
