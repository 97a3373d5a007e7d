/*
 * Describes one shown column with a major heading, a minor heading and an optional user-defined
 * variable column.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.VariableEdit
{
    public class ColumnDescriptionEntity
    {
        public string MajorHeading { get; set; }
        public string MinorHeading { get; set; }
        public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity { get; set; }
    }
}
