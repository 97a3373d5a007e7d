/*
 * Holds the list of marker assignments, which is null until set.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment
{
	public class MarkerAssignmentsEntity
	{
		public List<MarkerAssignmentEntity> MarkerAssignmentEntities { get; set; }
	}
}
