/*
 * Solvent correction export item. It derives directly from the export base rather than the
 * evaluation item base, so it declares its own image options and adds a sort by channel or cycle,
 * with no group selection or table settings.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.ChartSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.EvaluationExport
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
