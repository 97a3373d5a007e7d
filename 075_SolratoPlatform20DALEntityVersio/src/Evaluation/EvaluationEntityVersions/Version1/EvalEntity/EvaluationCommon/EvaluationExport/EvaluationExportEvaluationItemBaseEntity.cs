/*
 * Adds image, group selection and table settings that are shared by the sensorgram, plot and
 * kinetics-affinity export items.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.EvaluationExport
{
    public abstract class EvaluationExportEvaluationItemBaseEntity : EvaluationExportBaseEntity
    {
        public bool ImagesIncluded { get; set; }

        /// <summary>
        /// Null until assigned; each entry holds a group key with its include and rejected flags.
        /// </summary>
        public List<EvaluationExportSettingsGroupSelectionEntity> GroupsSelection { get; set; }

        public ExportImageSizeDal ImageSize { get; set; }

        public bool IncludeRejectedAndExcludedData { get; set; }

        public ExportTableColumnOptionDal TableColumnOption { get; set; }

        public ExportImagePositionDal ImagePosition { get; set; }

        public int ImagesPerRow { get; set; }
    }
}
