/*
 * Describes a shown column by its major and minor heading, plus the user-defined variable column
 * it refers to.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit
{
    public class ColumnDescriptionEntity
    {
        public string MajorHeading { get; set; }

        public string MinorHeading { get; set; }

        public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity { get; set; }
    }
}
