/*
 * Describes one column by a major and a minor heading, together with its user defined variable
 * column.
 */
using System; 
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.VariableEdit
{
	public class ColumnDescriptionEntity
	{

		public string MajorHeading { get; set;}

		public string MinorHeading { get; set; }

		public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity { get; set; }
	}
}
