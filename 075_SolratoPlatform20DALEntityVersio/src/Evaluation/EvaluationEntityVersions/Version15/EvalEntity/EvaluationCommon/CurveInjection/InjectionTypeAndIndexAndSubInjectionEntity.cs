/*
 * Identifies an injection by type and index, and names which of its sub-injections is meant
 * through the named sub-injection enum rather than a numeric sub-index.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection
{
	public class InjectionTypeAndIndexAndSubInjectionEntity
	{
		public InjectionTypeDal InjectionType { get; set; }
		public int Index { get; set; }
		public NamedSubInjectionTypeDal NamedSubInjection { get; set; }
	}
}
