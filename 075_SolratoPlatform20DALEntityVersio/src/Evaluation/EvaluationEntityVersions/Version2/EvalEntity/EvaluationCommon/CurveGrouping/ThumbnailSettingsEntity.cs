namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Groups the thumbnail size, selection behaviour, export filter and per-axis scaling.
    /// XSettings and YSettings stay null until assigned.
    /// </summary>
    public class ThumbnailSettingsEntity
    {
        /// <summary>
        /// Gets or sets the size of the thumbnail.
        /// </summary>
        /// <value>The size of the thumbnail.</value>
        public ThumbnailSizeDal ThumbnailSize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is toggle selection.
        /// </summary>
        /// <value><c>true</c> if this instance is toggle selection; otherwise, <c>false</c>.</value>
        public bool IsToggleSelection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether only selected thumbnails are exported.
        /// </summary>
        /// <value><c>true</c> if only selected thumbnails are exported; otherwise, <c>false</c>.</value>
        public bool ExportOnlySelected { get; set; }

        /// <summary>
        /// Gets or sets the X settings.
        /// </summary>
        /// <value>The X settings.</value>
        public ThumbnailAxisSettingsEntity XSettings { get; set; }

        /// <summary>
        /// Gets or sets the Y settings.
        /// </summary>
        /// <value>The Y settings.</value>
        public ThumbnailAxisSettingsEntity YSettings { get; set; }
    }
}
