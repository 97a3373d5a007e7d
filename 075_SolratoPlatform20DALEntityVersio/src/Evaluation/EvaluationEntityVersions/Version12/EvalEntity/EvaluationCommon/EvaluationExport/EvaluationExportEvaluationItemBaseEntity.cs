/*
 * Shared export options for evaluation items that produce images and tables: whether images are
 * included, their size, position and count per row, the table column option, whether excluded data
 * is included, and a selection per curve group.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport
{
    public abstract class EvaluationExportEvaluationItemBaseEntity : EvaluationExportBaseEntity
    {
        public bool ImagesIncluded { get; set; }
        public List<EvaluationExportSettingsGroupSelectionEntity> GroupsSelection { get; set; }
        public ExportImageSizeDal ImageSize { get; set; }
        public bool IncludeExcludedData { get; set; }
        public ExportTableColumnOptionDal TableColumnOption { get; set; }
        public ExportImagePositionDal ImagePosition { get; set; }
        public int ImagesPerRow { get; set; }
    }
}
