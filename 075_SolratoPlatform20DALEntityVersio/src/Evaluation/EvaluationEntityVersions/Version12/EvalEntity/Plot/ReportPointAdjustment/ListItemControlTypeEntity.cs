/*
 * A control choice in a list: solution name, control type and a concentration that may be null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment
{
    public class ListItemControlTypeEntity
    {
        public string Solution { get; set; }
        public ReportPointControlTypeDal ControlType { get; set; }
        public float? Concentration { get; set; }
    }
}
