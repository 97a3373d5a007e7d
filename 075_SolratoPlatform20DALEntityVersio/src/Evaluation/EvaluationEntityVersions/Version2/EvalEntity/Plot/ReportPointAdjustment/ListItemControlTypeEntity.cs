/*
 * A list item that pairs a solution and a control type with a float concentration.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment
{
    public class ListItemControlTypeEntity
    {
        public string Solution { get; set; }
        public string ControlType { get; set; }
        public float Concentration { get; set; }
    }
}
