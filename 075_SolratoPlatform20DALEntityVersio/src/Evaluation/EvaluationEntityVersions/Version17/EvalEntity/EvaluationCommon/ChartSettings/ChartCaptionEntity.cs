namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings
{
    /// <summary>
    /// Represents a chart caption entity.
    /// </summary>
    public class ChartCaptionEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether the system caption is shown.
        /// </summary>
        public bool IsSystemCaptionShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the custom caption is shown.
        /// </summary>
        public bool IsCustomCaptionShown { get; set; }

        /// <summary>
        /// Gets or sets the custom caption.
        /// </summary>
        public string CustomCaption { get; set; }
    }
}
