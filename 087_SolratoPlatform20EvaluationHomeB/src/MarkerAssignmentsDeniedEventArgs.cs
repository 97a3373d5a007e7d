/*
 * Carries denied marker assignments as a dictionary from string keys to
 * DeniedAssignmentsCollection, holding the caller's dictionary instance as passed.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.HomeBusiness.Models
{
    public class MarkerAssignmentsDeniedEventArgs : System.EventArgs
    {
        public Dictionary<string, DeniedAssignmentsCollection> DeniedAssignments { get; }

        public MarkerAssignmentsDeniedEventArgs(Dictionary<string, DeniedAssignmentsCollection> deniedAssignments)
        {
            DeniedAssignments = deniedAssignments;
        }
    }
}
