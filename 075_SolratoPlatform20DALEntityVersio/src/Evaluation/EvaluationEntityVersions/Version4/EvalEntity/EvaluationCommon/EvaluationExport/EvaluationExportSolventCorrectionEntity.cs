/*
 * Solvent correction export item; it derives straight from the export base, so it repeats the
 * image options itself and has a sort order instead of group selection.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportSolventCorrectionEntity: EvaluationExportBaseEntity
    {
        public bool ImagesIncluded { get; set; }
        public ExportImageSizeDal ImageSize { get; set; }
        public ExportSortByChannelCycleDal SortBy { get; set; }
        public ExportImagePositionDal ImagePosition { get; set; }
        /// <summary>
        /// No range check is made; any integer is accepted.
        /// </summary>
        public int ImagesPerRow { get; set; }
        public EvaluationExportSolventCorrectionEntity()
        {
        }
    }
}
