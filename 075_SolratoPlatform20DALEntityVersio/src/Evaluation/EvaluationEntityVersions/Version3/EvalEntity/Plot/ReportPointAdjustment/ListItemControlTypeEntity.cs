/*
 * Describes one list item by its solution, its control type and a float concentration.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment
{
    public class ListItemControlTypeEntity
    {
        public string Solution { get; set; }
        public string ControlType { get; set; }
        public float Concentration { get; set; }
    }
}
