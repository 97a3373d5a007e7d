/*
 * A selectable control: a solution, a control type, and a concentration that is null when none is
 * given.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment
{
    public class ListItemControlTypeEntity
    {
        public string Solution { get; set; }
        public ReportPointControlTypeDal ControlType { get; set; }
        public float? Concentration { get; set; }
    }
}
