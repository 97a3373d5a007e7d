namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport
{
    using System.Collections.Generic;

    /// <summary>
    /// Base class for evaluation item to export specific entities.
    /// </summary>
    public abstract class EvaluationExportEvaluationItemBaseEntity : EvaluationExportBaseEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether images are included.
        /// </summary>
        public bool ImagesIncluded { get; set; }
        
        /// <summary>
        /// Gets or sets the settings group selection.
        /// </summary>
        public List<EvaluationExportSettingsGroupSelectionEntity> GroupsSelection { get; set; }
        
        /// <summary>
        /// Gets or sets the image size.
        /// </summary>
        public ExportImageSizeDal ImageSize { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether excluded data should be included.
        /// </summary>
        public bool IncludeExcludedData { get; set; }
        
        /// <summary>
        /// Gets or sets the table column option.
        /// </summary>
        public ExportTableColumnOptionDal TableColumnOption { get; set; }
        
        /// <summary>
        /// Gets or sets the image position.
        /// </summary>
        public ExportImagePositionDal ImagePosition { get; set; }
        
        /// <summary>
        /// Gets or sets the images per row.
        /// </summary>
        public int ImagesPerRow { get; set; }
    }
}
