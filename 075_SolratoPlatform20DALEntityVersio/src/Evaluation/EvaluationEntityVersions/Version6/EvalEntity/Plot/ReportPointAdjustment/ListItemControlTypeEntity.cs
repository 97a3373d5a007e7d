namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    /// One list entry that pairs a solution with its control types and concentration.
    /// </summary>
    public class ListItemControlTypeEntity
    {
        /// <summary>
        /// Unique Solution with positive and negative control
        /// </summary>
        public string Solution { get; set; }

        /// <summary>
        /// Capture Control Types
        /// Concated positive and negative control
        /// positive-negative
        /// </summary>
        public string ControlType { get; set; }

        /// <summary>
        /// Concentration of solution
        /// </summary>
        public float Concentration { get; set; }
    }
}
