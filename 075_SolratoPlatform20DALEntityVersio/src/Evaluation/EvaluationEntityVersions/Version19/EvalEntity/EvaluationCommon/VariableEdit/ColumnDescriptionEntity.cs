/*
 * Describes a shown table column by its two heading levels and the user-defined variable column it
 * refers to.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit
{
    public class ColumnDescriptionEntity
    {
        public string MajorHeading { get; set; }

        public string MinorHeading { get; set; }

        public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity { get; set; }
    }
}
