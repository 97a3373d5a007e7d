/*
 * Shown table column: two heading strings plus the user-defined variable column it displays, which
 * may be unset.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit
{
	public class ColumnDescriptionEntity
	{
		public string MajorHeading {  get; set; }
		
		public string MinorHeading {  get; set; }
		
		public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity {  get; set; }
	}
}
