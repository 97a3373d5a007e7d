/*
 * Wraps the solvent-correction export entity and exposes its image and sorting options as
 * read-write properties. Each property writes straight through to the entity. Enum values are
 * converted between the model enums and the data-layer enums by member name. CreateDefaultEntity
 * builds a new entity with preset options, ready to be added to an export.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels.Template;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
    /// <summary>
    /// Provides an modifiable representation of a <see cref="EvaluationExportSolventCorrectionEntity"/>.
    /// </summary>
    public class EvaluationExportSolventCorrectionModel : EvaluationExportBaseModel, IEvaluationExportThumbnailPlacementModel
    {
        #region Constructors

        /// <summary>
        /// Unlike the properties below, this value is a constant and is not read from the entity.
        /// </summary>
        public const string ExportItemName = "Solvent correction";

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluationExportSolventCorrectionModel" /> class.
        /// </summary>
        /// <param name="entity">The ExportItem.</param>
        public EvaluationExportSolventCorrectionModel(EvaluationExportSolventCorrectionEntity entity) : base(entity)
        {
            // The entity is kept as its concrete type so that the properties can reach fields
            // specific to solvent correction.
            this.Entity = entity;
        }

        #endregion Constructors

        #region Instance Properties

        /// <summary>
        /// Gets the entity.
        /// </summary>
        private EvaluationExportSolventCorrectionEntity Entity { get; }

        /// <summary>
        /// Gets or sets a value indicating whether images are included in the solvent correction export.
        /// </summary>
        public bool ImagesIncluded
        {
            get { return this.Entity.ImagesIncluded; }
            set { this.Entity.ImagesIncluded = value; }
        }
        

        /// <summary>
        /// Gets or sets the include image size.
        /// </summary>
        public ExportImageSize ImageSize
        {
            // The conversion maps by member name, so ExportImageSize and ExportImageSizeDal must
            // declare the same names.
            get { return this.Entity.ImageSize.MapByNameFast<ExportImageSize>(); }
            set { this.Entity.ImageSize = value.MapByNameFast<ExportImageSizeDal>(); }
        }

        /// <summary>
        /// Sort order for the exported images, mapped by name in both directions like ImageSize.
        /// </summary>
        public ExportSortByChannelCycle SortBy
        {
            get { return Entity.SortBy.MapByNameFast<ExportSortByChannelCycle>(); }
           set { this.Entity.SortBy = value.MapByNameFast<ExportSortByChannelCycleDal>(); }
        }

        /// <summary>
        /// Image layout, mapped by name between ExportImagePosition and ExportImagePositionDal.
        /// </summary>
        public ExportImagePosition ImagePosition
        {
            get { return Entity.ImagePosition.MapByNameFast<ExportImagePosition>(); }
            set { this.Entity.ImagePosition = value.MapByNameFast<ExportImagePositionDal>(); }
        }

        /// <summary>
        /// The value is stored as it is, and no range check is applied here.
        /// </summary>
        public int ImagesPerRow
        {
            get { return Entity.ImagesPerRow; }
            set { this.Entity.ImagesPerRow = value; }
        }
        #endregion Instance Properties

        #region Class Methods

        /// <summary>
        /// Creates the default entity.
        /// </summary>
        /// <returns></returns>
        public static EvaluationExportSolventCorrectionEntity CreateDefaultEntity()
        {
            // The defaults are large images, images included, sorting by channel, one row of
            // images, and five images per row.
            EvaluationExportSolventCorrectionEntity entity = new EvaluationExportSolventCorrectionEntity
            {
                ImageSize = ExportImageSizeDal.Large,
                ImagesIncluded = true,
                SortBy   = ExportSortByChannelCycleDal.SortByChannel,
                ImagePosition = ExportImagePositionDal.OneRow,
                ImagesPerRow = 5
            };
            // Guid.Empty is used as the item id because this item is looked up by type, not by id.
            AssignDefaults(entity, Guid.Empty);
            return entity;
        }

        #endregion Class Methods
    }
}
