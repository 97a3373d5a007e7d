namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ChartSettings
{
    /// <summary>
    /// The system and custom captions are shown independently. CustomCaption may be null while
    /// IsCustomCaptionShown is false.
    /// </summary>
    public class ChartCaptionEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is system caption shown.
        /// </summary>
        /// <value><c>true</c> if this instance is system caption shown; otherwise, <c>false</c>.</value>
        public bool IsSystemCaptionShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is custom caption shown.
        /// </summary>
        /// <value><c>true</c> if this instance is custom caption shown; otherwise, <c>false</c>.</value>
        public bool IsCustomCaptionShown { get; set; }

        /// <summary>
        /// Gets or sets the custom caption.
        /// </summary>
        /// <value>The custom caption.</value>
        public string CustomCaption { get; set; }
    }
}
