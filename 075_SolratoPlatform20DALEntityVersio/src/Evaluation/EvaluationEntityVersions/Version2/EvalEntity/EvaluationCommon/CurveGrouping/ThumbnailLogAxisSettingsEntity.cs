namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// The single flag defaults to false, meaning linear scaling until set.
    /// </summary>
    public class ThumbnailLogAxisSettingsEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is logarithmic scale.
        /// </summary>
        /// <value><c>true</c> if this instance is logarithmic scale; otherwise, <c>false</c>.</value>
        public bool IsLogarithmicScale { get; set; }
    }
}
