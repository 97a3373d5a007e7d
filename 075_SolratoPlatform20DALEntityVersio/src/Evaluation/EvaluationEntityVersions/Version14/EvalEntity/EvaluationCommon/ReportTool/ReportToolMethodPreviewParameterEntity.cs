/*
 * Holds a string key and value, one parameter line inside a method preview section.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ReportTool
{
    public class ReportToolMethodPreviewParameterEntity
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
