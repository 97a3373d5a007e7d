/*
 * Step edit for one run, keeping the step's original name and purpose next to the new ones.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit
{
	public class EditedStepEntity
	{
		public Guid RunId { get; set; }

		public StepEntity Original { get; set; }

		public StepEntity NewValue { get; set; }
	}
}
