namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    /// Serialization wrapper. Used to serialize any type of adjustment that has the UseAdjustments flag.
    /// </summary>
    public class AdjustedModelBaseEntity
    {
        // Allow businesslayer to remove an adjustment from evaluation
        public bool UseAdjustments { get; set; }
    }
}
