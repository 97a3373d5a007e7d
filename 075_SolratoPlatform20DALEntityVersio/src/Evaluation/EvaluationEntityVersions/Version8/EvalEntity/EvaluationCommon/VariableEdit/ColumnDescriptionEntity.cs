/*
 * A shown table column: two heading strings and a reference to a user-defined variable column.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.VariableEdit
{
    public class ColumnDescriptionEntity
    {
        public string MajorHeading { get; set; }
        public string MinorHeading { get; set; }
        public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity { get; set; }
    }
}
