/*
 * Holds the marker assignments handed to event subscribers. Only this assembly can create one, and
 * it does so from an existing list of assignments.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager
{
	public class MarkerAssignmentCollection : Collection<MarkerAssignmentModel>
	{
		internal MarkerAssignmentCollection( IList<MarkerAssignmentModel> assignments ) : base( assignments )
		{
		}
	}
}
