namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// Model for exporting solvent correction.
    /// </summary>
    public class EvaluationExportSolventCorrectionEntity : EvaluationExportBaseEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether or not sensorgram images should be included or not.
        /// </summary>
        public bool ImagesIncluded { get; set; }

        /// <summary>
        /// Gets or sets the size of the sensorgram images for the export.
        /// </summary>
        public ExportImageSizeDal ImageSize { get; set; }

        /// <summary>
        /// Gets or sets the channel by which the solvents correction should be sorted.
        /// </summary>
        public ExportSortByChannelCycleDal SortBy { get; set; }

        /// <summary>
        /// Gets or sets the position of the sensorgram images regarding the table.
        /// </summary>
        public ExportImagePositionDal ImagePosition { get; set; }

        /// <summary>
        /// Gets or sets the count of sensorgram images per row.
        /// </summary>
        public int ImagesPerRow { get; set; }
    }
}
