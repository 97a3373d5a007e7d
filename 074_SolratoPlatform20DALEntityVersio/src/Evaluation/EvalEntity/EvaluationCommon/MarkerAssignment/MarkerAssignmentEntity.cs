/*
 * Links a curve key to a marker's Guid key.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment
{
	public class MarkerAssignmentEntity
	{
		public String CurveKey { get; set; }
		public Guid MarkerKey { get; set; }
	}
}
