/*
 * Pairs a solution name with a control type and an optional concentration, where null means no
 * concentration was given.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment
{
    public class ListItemControlTypeEntity
    {
        public string Solution { get; set; }

        public ReportPointControlTypeDal ControlType { get; set; }

        public float? Concentration { get; set; }
    }
}
