namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Thumbnail settings entity for entity transportation
    /// </summary>
    public class ThumbnailSettingsEntity
    {
        /// <summary>
        /// Gets or sets the selected thumbnail size.
        /// </summary>
        public ThumbnailSizeDal ThumbnailSize { get; set; }

        /// <summary>
        /// Gets or sets whether the user has switched on the selecting
        /// feature of the thumbnail chart.
        /// </summary>
        public bool IsToggleSelection { get; set; }

        /// <summary>
        /// Gets or sets whether only the selected thumbnails will be 
        /// exported or all.
        /// </summary>
        public bool ExportOnlySelected { get; set; }

        /// <summary>
        /// Gets or sets the x axis settings of the thumbnail graph.
        /// </summary>
        public ThumbnailAxisSettingsEntity XSettings { get; set; }

        /// <summary>
        /// Gets or sets the y axis settings of the thumbnail graph.
        /// </summary>
        public ThumbnailAxisSettingsEntity YSettings { get; set; }
    }
}
