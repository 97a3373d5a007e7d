/*
 * Abstract base for export items that carry images and groups: image size, position and count per
 * row, table column option, an excluded-data flag and a per-group selection list. GroupsSelection
 * starts null and ImagesPerRow starts at zero.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.EvaluationExport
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
