/*
 * Column source for an injection variable; SameSource treats two as equal when InjectVariable and
 * the injection's type and index both match.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table
{
	public class InjectVariableSourceEntity : CurveSourceEntity
	{
		public InjectionTypeAndIndexEntity Inject {  get; set; }
		
		public InjectVariableTypeDal InjectVariable {  get; set; }
	}
}
