/*
 * Control list item: a solution, a control type and an optional concentration that stays null when
 * none is stored.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment
{
    public class ListItemControlTypeEntity
    {
        public string Solution { get; set; }
        public ReportPointControlTypeDal ControlType { get; set; }
        public float? Concentration { get; set; }
    }
}
