/*
 * Step description of a name plus a purpose enum; EditedStepEntity holds one as the original and
 * one as the new value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit
{
	public class StepEntity
	{
		public string Name { get; set; }

		public StepPurposeTypeDal Purpose { get; set; }
	}
}
