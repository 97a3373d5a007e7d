namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings
{
    /// <summary>
    /// One entry per Color By choice type with its selection state.
    /// </summary>
    public class ColorByChoiceEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether the Color By choice is selected
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the type to which the entity applies
        /// </summary>
        public ColorByChoiceType ColorByChoiceType { get; set; }
    }
}
