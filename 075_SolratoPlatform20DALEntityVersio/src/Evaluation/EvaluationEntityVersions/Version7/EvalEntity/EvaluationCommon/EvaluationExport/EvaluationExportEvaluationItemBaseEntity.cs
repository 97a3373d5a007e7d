/*
 * Abstract base for export items drawn from evaluations. It adds image options (inclusion, size,
 * position, images per row), per-group selection, whether rejected and excluded data are included,
 * and the table column option. The sensorgram, plot and kinetics-affinity export items derive from
 * it.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.ChartSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.EvaluationExport
{
    public abstract class EvaluationExportEvaluationItemBaseEntity : EvaluationExportBaseEntity
    {
        public bool ImagesIncluded { get; set; }

        /// <summary>
        /// Null until assigned; each entry matches one group by its key.
        /// </summary>
        public List<EvaluationExportSettingsGroupSelectionEntity> GroupsSelection { get; set; }
        public ExportImageSizeDal ImageSize { get; set; }

        public bool IncludeRejectedAndExcludedData { get; set; }

        public ExportTableColumnOptionDal TableColumnOption { get; set; }

        public ExportImagePositionDal ImagePosition { get; set; }
        public int ImagesPerRow { get; set; }

        protected EvaluationExportEvaluationItemBaseEntity()
        {
        }
    }
}
