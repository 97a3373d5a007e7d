/*
 * Solvent correction export item. It derives directly from the base rather than the
 * evaluation-item base, so it declares its own image options and a channel/cycle sort choice, and
 * it has no group selection list.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.EvaluationExport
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
