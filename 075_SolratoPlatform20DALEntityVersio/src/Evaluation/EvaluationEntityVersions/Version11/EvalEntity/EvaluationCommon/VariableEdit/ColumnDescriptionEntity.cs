/*
 * Describes a shown column by its major and minor headings together with a
 * UserDefinedVariableColumnEntity reference.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit
{
    public class ColumnDescriptionEntity
    {
        public string MajorHeading { get; set; }
        public string MinorHeading { get; set; }
        public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity { get; set; }
    }
}
