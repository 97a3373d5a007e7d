/*
 * Export settings for the solvent correction item. It derives directly from the export base, so it
 * declares its own image options and a sort order, and it has no group selection or table options.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;





namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportSolventCorrectionEntity : EvaluationExportBaseEntity
    {
        public bool ImagesIncluded { get; set; }
        public ExportImageSizeDal ImageSize { get; set; }
        public ExportSortByChannelCycleDal SortBy { get; set; }
        public ExportImagePositionDal ImagePosition { get; set; }
        public int ImagesPerRow { get; set; }
    }
}
