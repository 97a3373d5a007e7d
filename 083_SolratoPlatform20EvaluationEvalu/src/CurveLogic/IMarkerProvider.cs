/*
 * Answers per curve key about inclusion, exclusion and global exclusion, about whether the curve
 * has any marker or one given marker, and about the names of its assigned markers and exclusions.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public interface IMarkerProvider
    {
        bool Included(IKey curveKey);
        bool Excluded(IKey curveKey);
        bool IsCurveGloballyExcluded(IKey curveKey);
        bool HasCurveAnyMarker(IKey curveKey);
        List<string> AssignedCurveMarkerNames(IKey curveKey);
        List<string> AssignedExclusionNames(IKey curveKey);
        bool HasCurveThisMarker(IKey curveKey, Guid thisMarkerKey);
    }
}
