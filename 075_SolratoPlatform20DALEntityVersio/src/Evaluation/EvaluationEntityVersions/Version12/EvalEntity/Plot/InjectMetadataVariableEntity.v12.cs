/*
 * Extends VariableEntity with the injection type and index that a variable comes from, and adds an
 * InjectVariableType string that is not validated here.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot
{
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection;

	public class InjectMetadataVariableEntity : VariableEntity
	{
		public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel
		{
			get;
			set;
		}

		public string InjectVariableType
		{
			get;
			set;
		}
	}
}
