/*
 * Abstract base that adds image, group selection, table column and layout options to export items
 * tied to an evaluation item; GroupsSelection stays null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.EvaluationExport
{
    public abstract class EvaluationExportEvaluationItemBaseEntity : EvaluationExportBaseEntity
    {
        public bool ImagesIncluded { get; set; }

        public List<EvaluationExportSettingsGroupSelectionEntity> GroupsSelection { get; set; }

        public ExportImageSizeDal ImageSize { get; set; }

        public bool IncludeRejectedAndExcludedData { get; set; }

        public ExportTableColumnOptionDal TableColumnOption { get; set; }

        public ExportImagePositionDal ImagePosition { get; set; }

        public int ImagesPerRow { get; set; }
    }
}
