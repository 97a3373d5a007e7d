/*
 * Describes one control list item: a solution string, a control type and an optional concentration
 * that may be null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.ReportPointAdjustment
{
    public class ListItemControlTypeEntity
    {
        public string Solution { get; set; }
        public ReportPointControlTypeDal ControlType { get; set; }
        public float? Concentration { get; set; }
    }
}
