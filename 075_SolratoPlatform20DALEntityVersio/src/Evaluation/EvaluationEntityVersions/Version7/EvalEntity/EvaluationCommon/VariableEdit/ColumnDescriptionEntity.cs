/*
 * Describes a table column by a major and a minor heading, plus the user defined variable column
 * it shows.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.VariableEdit
{
    public class ColumnDescriptionEntity
    {
        public string MajorHeading { get; set; }

        public string MinorHeading { get; set; }

        public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity { get; set; }
    }
}
