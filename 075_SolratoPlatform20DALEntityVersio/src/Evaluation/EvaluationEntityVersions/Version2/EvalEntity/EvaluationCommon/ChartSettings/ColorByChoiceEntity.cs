namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ChartSettings
{
    /// <summary>
    /// One colouring option. IsSelected marks the chosen option, and nothing here keeps more than
    /// one from being selected.
    /// </summary>
    public class ColorByChoiceEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets Type of the color by choice.
        /// </summary>
        /// <value>Type of the color by choice.</value>
        public ColorByChoiceType ColorByChoiceType { get; set; }
    }
}
