/*
 * Describes a table column by a major and a minor heading, together with the user-defined variable
 * column it refers to.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit
{
    public class ColumnDescriptionEntity
    {
        public string MajorHeading { get; set; }
        public string MinorHeading { get ; set ; }
        public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity { get; set; }
    }

}
