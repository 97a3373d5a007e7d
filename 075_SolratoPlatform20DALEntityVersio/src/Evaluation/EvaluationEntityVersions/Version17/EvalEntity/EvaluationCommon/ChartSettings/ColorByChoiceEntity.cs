namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings
{
    /// <summary>
    /// Represents the entity for color by choice entity.
    /// </summary>
    public class ColorByChoiceEntity
    {
        /// <summary>
        /// Gets or sets a value indicating that item is selected.
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the ColorByChoiceType for this entity.
        /// </summary>
        public ColorByChoiceType ColorByChoiceType { get; set; }
    }
}
