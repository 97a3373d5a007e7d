/*
 * Contract for auditing changes to sets of curves given by key: excluding or including them, or
 * adding or removing a marker identified by a Guid.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers
{
    public interface ICurveExcludeAuditTrailLogger
    {
        void LogCurvesExcluded(IEnumerable<IKey> curveKeys);
        void LogCurvesIncluded(IEnumerable<IKey> curveKeys);
        void LogCurveMarkersAdded(IEnumerable<IKey> curveKeys, Guid markerKey);
        void LogCurveMarkersRemoved(IEnumerable<IKey> curveKeys, Guid markerKey);
    }
}
