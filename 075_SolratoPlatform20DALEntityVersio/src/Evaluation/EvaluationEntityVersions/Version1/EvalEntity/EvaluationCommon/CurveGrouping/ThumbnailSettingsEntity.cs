using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Class ThumbnailSettingsEntity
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
        /// Gets or sets a value indicating whether only selected items are exported.
        /// </summary>
        /// <value><c>true</c> if this instance is export only selected; otherwise, <c>false</c>.</value>
        public bool ExportOnlySelected { get; set; }

        /// <summary>
        /// Gets or sets the x axis settings.
        /// </summary>
        /// <value>The x axis settings.</value>
        public ThumbnailAxisSettingsEntity XSettings { get; set; }

        /// <summary>
        /// Gets or sets the y axis settings.
        /// </summary>
        /// <value>The y axis settings.</value>
        public ThumbnailAxisSettingsEntity YSettings { get; set; }
    }

    /// <summary>
    /// Class ThumbnailAxisSettingsEntity
    /// </summary>
    public class ThumbnailAxisSettingsEntity
    {
        /// <summary>
        /// Gets or sets the manual minimum.
        /// </summary>
        /// <value>The manual minimum.</value>
        public float ManualMin { get; set; }

        /// <summary>
        /// Gets or sets the manual maximum.
        /// </summary>
        /// <value>The manual maximum.</value>
        public float ManualMax { get; set; }

        /// <summary>
        /// Gets or sets the scale mode.
        /// </summary>
        /// <value>The scale mode.</value>
        public ScaleModeDal ScaleMode { get; set; }
    }

    /// <summary>
    /// Adds a logarithmic scale switch for a thumbnail axis.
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
