/*
 * Carries the marker assignments that were denied, grouped by the marker model owner they belong
 * to. Each owner's list is turned into a MarkerAssignmentCollection so that subscribers receive
 * the collection type.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager
{
	public class AssignmentsDeniedEventArgs : EventArgs
    {
		public Dictionary<IMarkerModelOwner, MarkerAssignmentCollection> DeniedAssignments { get; private set; }

		internal AssignmentsDeniedEventArgs( Dictionary<IMarkerModelOwner, List<MarkerAssignmentModel>> deniedAssignments )
		{
			// ToDictionary builds a new dictionary keyed by the same owners, and a null argument
			// throws from ToDictionary.
			DeniedAssignments = deniedAssignments.ToDictionary( a => a.Key, a => new MarkerAssignmentCollection( a.Value ) );
		}
	}
}
