// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    /// One list item that pairs a solution and a control type, both strings, with a float
    /// concentration.
    /// </summary>
    public class ListItemControlTypeEntity
    {
        public string Solution { get; set; }
        public string ControlType { get; set; }
        public float Concentration { get; set; }
    }
}
