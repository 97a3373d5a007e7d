namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    /// base entity model of adjusted models
    /// </summary>
    public class AdjustedModelBaseEntity
    {
        /// <summary>
        /// The adjustment applies only when this is true. Each subclass carries its own flag, and
        /// the container has one as well.
        /// </summary>
        public bool UseAdjustments { get; set; }
    }
}
