namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ChartSettings
{
    /// <summary>
    /// One color-by option for curves. IsSelected marks it as chosen, and ColorByChoiceType says
    /// which feature it colors by.
    /// </summary>
    public class ColorByChoiceEntity
    {
        /// <summary>
        /// Gets or sets whether this choice is selected for coloring curves
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets which feature this choice represents for coloring curves
        /// </summary>
        public ColorByChoiceType ColorByChoiceType { get; set; }
    }
}
