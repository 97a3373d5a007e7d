/*
 * User-defined variable column tied to an injection type, index and sub-index, with a variable
 * name and a flag for numeric values; ColumnDescriptionEntity refers to it.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit
{
	public class UserDefinedVariableColumnEntity
	{
		public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity {  get; set; }
		
		public string VariableName {  get; set; }
		
		public bool IsNumeric {  get; set; }
	}
}
