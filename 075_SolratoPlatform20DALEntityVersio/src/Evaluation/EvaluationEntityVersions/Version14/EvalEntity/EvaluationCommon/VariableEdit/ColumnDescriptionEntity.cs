/*
 * Describes one column by its major and minor headings plus the user-defined variable column
 * entity tied to it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit {
	public class ColumnDescriptionEntity {
		public string MajorHeading { get; set; }
		public string MinorHeading { get; set; }
		public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity { get; set; }
	}
}
