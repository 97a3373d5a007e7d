/*
 * Event data that carries the denied marker assignments. Each entry maps a string key to its
 * DeniedAssignmentsCollection.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models
{
    public class MarkerAssignmentsDeniedEventArgs : EventArgs
    {
        public Dictionary<string, DeniedAssignmentsCollection> DeniedAssignments { get; }

        public MarkerAssignmentsDeniedEventArgs(Dictionary<string, DeniedAssignmentsCollection> deniedAssignments)
        {
            DeniedAssignments = deniedAssignments;
        }
    }
}
