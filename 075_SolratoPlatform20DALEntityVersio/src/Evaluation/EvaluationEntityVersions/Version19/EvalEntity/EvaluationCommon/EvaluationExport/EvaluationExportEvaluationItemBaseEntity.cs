/*
 * Abstract base for export items that come from an evaluation; it adds image, group selection and
 * table options to the base id and flag.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport
{
    public abstract class EvaluationExportEvaluationItemBaseEntity : EvaluationExportBaseEntity
    {
        public bool ImagesIncluded { get; set; }

        /// <summary>
        /// Inclusion choices for each group; null until assigned.
        /// </summary>
        public List<EvaluationExportSettingsGroupSelectionEntity> GroupsSelection { get; set; }
        public ExportImageSizeDal ImageSize { get; set; }

        /// <summary>
        /// True -> include also values excluded (e.g. plot adjustments)
        /// </summary>
        public bool IncludeExcludedData { get; set; }
        public ExportTableColumnOptionDal TableColumnOption { get; set; }
        public ExportImagePositionDal ImagePosition { get; set; }
        /// <summary>
        /// Stored without a range check, so zero or negative counts are kept as given.
        /// </summary>
        public int ImagesPerRow { get; set; }
    }
}
