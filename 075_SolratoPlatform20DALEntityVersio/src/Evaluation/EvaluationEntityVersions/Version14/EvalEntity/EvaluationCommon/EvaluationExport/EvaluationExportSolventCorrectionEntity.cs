/*
 * Export options for solvent correction: an images flag plus image size, sort order, image
 * position and an int count of images per row. The count defaults to 0 until set.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport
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
