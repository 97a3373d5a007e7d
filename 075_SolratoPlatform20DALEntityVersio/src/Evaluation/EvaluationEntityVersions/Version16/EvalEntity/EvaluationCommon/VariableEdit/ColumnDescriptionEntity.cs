/*
 * Describes one shown column by its major and minor heading, plus the user-defined variable it
 * displays, if there is one.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit
{
    public class ColumnDescriptionEntity
    {
        public string MajorHeading { get; set; }
        public string MinorHeading { get; set; }
        public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity { get; set; }
    }
}
