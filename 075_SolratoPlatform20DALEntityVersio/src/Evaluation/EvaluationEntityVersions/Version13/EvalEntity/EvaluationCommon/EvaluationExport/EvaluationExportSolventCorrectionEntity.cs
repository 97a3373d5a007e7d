/*
 * Solvent correction export item. It derives from the plain base rather than the evaluation-item
 * base, so it declares its own image options and adds a SortBy choice.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport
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
