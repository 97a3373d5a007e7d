/*
 * Carries the keys of curves whose markers changed and an Applied flag; for exclusion updates
 * CurveMarkerAssignmentModel sets the flag from the marker model's result, and otherwise sets it
 * to true.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model
{
    public class CurveMarkerUpdateEventArgs : EventArgs
    {
        public List<IKey> ChangedCurves { get; }
        public bool Applied { get; }

        public CurveMarkerUpdateEventArgs(List<IKey> changedCurves, bool applied)
        {
            ChangedCurves = changedCurves;
            Applied = applied;
        }
    }
}
