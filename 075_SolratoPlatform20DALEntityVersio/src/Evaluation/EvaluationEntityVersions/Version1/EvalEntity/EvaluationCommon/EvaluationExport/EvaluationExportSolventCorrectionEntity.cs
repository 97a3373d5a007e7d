/*
 * Solvent correction export settings. The class derives from the plain base, so it declares its
 * own image fields and uses a channel and cycle sort order where the other items use group
 * selection.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.EvaluationExport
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
