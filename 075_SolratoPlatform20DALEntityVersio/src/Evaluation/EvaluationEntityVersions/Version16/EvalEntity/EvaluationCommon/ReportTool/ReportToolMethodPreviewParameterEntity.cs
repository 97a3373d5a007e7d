/*
 * One key and value string pair inside a method preview section.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ReportTool
{
    public class ReportToolMethodPreviewParameterEntity
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
