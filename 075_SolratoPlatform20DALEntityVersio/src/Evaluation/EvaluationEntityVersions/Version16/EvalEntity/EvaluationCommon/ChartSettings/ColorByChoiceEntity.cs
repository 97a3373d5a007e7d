namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ChartSettings
{
    /// <summary>
    /// Entity for holding color by key choice.
    /// </summary>
    public class ColorByChoiceEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets the type of the color by choice.
        /// </summary>
        /// <value>The type of the color by choice.</value>
        public ColorByChoiceType ColorByChoiceType { get; set; }
    }
}
