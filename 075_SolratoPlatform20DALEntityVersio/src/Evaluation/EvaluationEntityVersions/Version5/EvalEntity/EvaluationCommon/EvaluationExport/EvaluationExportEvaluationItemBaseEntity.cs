/*
 * Shared export options for evaluation-based items. They cover whether images are included, their
 * size, position and count per row, the table column choice, whether rejected and excluded data go
 * along, and which groups are selected.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.EvaluationExport
{
    public abstract class EvaluationExportEvaluationItemBaseEntity : EvaluationExportBaseEntity
    {
        public bool ImagesIncluded { get; set; }
        public List<EvaluationExportSettingsGroupSelectionEntity> GroupsSelection{ get; set; }
        public ExportImageSizeDal ImageSize { get; set; }
        public bool IncludeRejectedAndExcludedData { get; set; }
        public ExportTableColumnOptionDal TableColumnOption { get; set; }
        public ExportImagePositionDal ImagePosition { get; set; }
        public int ImagesPerRow { get; set; }
    }
}
