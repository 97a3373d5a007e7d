using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// Settings shared by exports of evaluation items: images, their size, position and number per
    /// row, group selections, the table column option and excluded data.
    /// </summary>
    public abstract class EvaluationExportEvaluationItemBaseEntity : EvaluationExportBaseEntity
    {
        public bool ImagesIncluded { get; set; }

        /// <summary>
        /// Gets or sets the group selections.
        /// </summary>
        public List<EvaluationExportSettingsGroupSelectionEntity> GroupsSelection { get; set; }

        /// <summary>
        /// Gets or sets the size of the image.
        /// </summary>
        /// <value>
        /// The size of the image.
        /// </value>
        public ExportImageSizeDal ImageSize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether excluded data is included.
        /// </summary>
        /// <value>
        ///   <c>true</c> if excluded data is included; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeExcludedData { get; set; }

        /// <summary>
        /// Gets or sets the table column option.
        /// </summary>
        /// <value>
        /// The table column option.
        /// </value>
        public ExportTableColumnOptionDal TableColumnOption { get; set; }

        /// <summary>
        /// Gets or sets the image position.
        /// </summary>
        /// <value>
        /// The image position.
        /// </value>
        public ExportImagePositionDal ImagePosition { get; set; }

        /// <summary>
        /// Gets or sets the images per row.
        /// </summary>
        /// <value>
        /// The images per row.
        /// </value>
        public int ImagesPerRow { get; set; }
    }
}
