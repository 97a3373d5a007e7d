/*
 * Describes a requested change to marker assignments, listing the affected curve and marker pairs
 * and saying whether they are being removed or added. Both values are set only in the constructor,
 * and the list is kept as passed.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model
{
    public class MarkerAssignmentsUpdateRequestEventArgs : EventArgs
    {
        public bool IsRemoved { get; private set; }
        public List<MarkerAssignmentModel> ChangedMarkerAssignments { get; private set; }

        public MarkerAssignmentsUpdateRequestEventArgs(List<MarkerAssignmentModel> changedMarkerAssignments, bool isRemoved)
        {
            ChangedMarkerAssignments = changedMarkerAssignments;
            IsRemoved = isRemoved;
        }
    }
}
