/*
 * Solvent correction export settings that extend the export base with image options.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportSolventCorrectionEntity : EvaluationExportBaseEntity
    {
        public bool ImagesIncluded { get; set; }
        public ExportImageSizeDal ImageSize { get; set; }
        public ExportSortByChannelCycleDal SortBy { get; set; }
        public ExportImagePositionDal ImagePosition { get; set; }
        /// <summary>
        /// A plain int with no bounds, so zero or negative counts are not rejected here.
        /// </summary>
        public int ImagesPerRow { get; set; }
    }
}
