/*
 * Abstract base for export items that carry images and per-group selection, adding these shared
 * options to the base Guid and inclusion flag.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.EvaluationExport
{
    public abstract class EvaluationExportEvaluationItemBaseEntity : EvaluationExportBaseEntity
    {
        public bool ImagesIncluded { get; set; }
        /// <summary>
        /// Null until assigned; each entry pairs a group key with its own inclusion and rejected
        /// flags.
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
