namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// ManualMin and ManualMax default to 0 and nothing here requires min to be below max;
    /// ScaleMode decides whether they are used.
    /// </summary>
    public class ThumbnailAxisSettingsEntity
    {
        /// <summary>
        /// Gets or sets the manual min.
        /// </summary>
        /// <value>
        /// The manual min.
        /// </value>
        public float ManualMin { get; set; }

        /// <summary>
        /// Gets or sets the manual max.
        /// </summary>
        /// <value>
        /// The manual max.
        /// </value>
        public float ManualMax { get; set; }

        /// <summary>
        /// Gets or sets the scale mode of the thumbnail.
        /// </summary>
        /// <value>
        /// The scale mode.
        /// </value>
        public ScaleModeDal ScaleMode { get; set; }
    }
}
