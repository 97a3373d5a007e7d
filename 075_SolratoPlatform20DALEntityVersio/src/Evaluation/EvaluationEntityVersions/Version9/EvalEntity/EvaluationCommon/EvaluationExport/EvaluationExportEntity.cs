/*
 * Describes which items an evaluation export contains and how each one is rendered.
 * EvaluationExportEntity holds one list typed as the abstract base, and its six KnownType
 * attributes name the concrete classes the data-contract serializer accepts in that list. Every
 * item carries an id and an include flag. Sensorgram, plot and kinetics-affinity items share
 * image, group-selection and table options through a second abstract base. Properties and
 * report-point-table items add nothing, and solvent-correction items repeat the image options
 * without group selection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// Root of every export item; ItemId is a Guid, so an unset id equals Guid.Empty.
    /// </summary>
    public abstract class EvaluationExportBaseEntity
    {
        public Guid ItemId { get; set; }
        public bool IsIncluded { get; set; }
    }

    [DataContract]
    [KnownType(typeof(EvaluationExportPropertiesEntity))]
    [KnownType(typeof(EvaluationExportReportPointTableEntity))]
    [KnownType(typeof(EvaluationExportSolventCorrectionEntity))]
    [KnownType(typeof(EvaluationExportSensorgramEntity))]
    [KnownType(typeof(EvaluationExportPlotEntity))]
    [KnownType(typeof(EvaluationExportKineticsAffinityEntity))]
    public class EvaluationExportEntity
    {
        /// <summary>
        /// No constructor creates this list, so it is null until assigned; its entries must be one
        /// of the six known types to serialize.
        /// </summary>
        [DataMember]
        public List<EvaluationExportBaseEntity> ExportItems { get; set; }
    }

    /// <summary>
    /// Adds options shared by the three evaluation-based item types; GroupsSelection is not created
    /// here and stays null until set.
    /// </summary>
    public abstract class EvaluationExportEvaluationItemBaseEntity : EvaluationExportBaseEntity
    {
        public bool ImagesIncluded { get; set; }
        public List<EvaluationExportSettingsGroupSelectionEntity> GroupsSelection { get; set; }
        public ExportImageSizeDal ImageSize { get; set; }
        public bool IncludeExcludedData { get; set; }
        public ExportTableColumnOptionDal TableColumnOption { get; set; }
        public ExportImagePositionDal ImagePosition { get; set; }
        /// <summary>
        /// Nothing here checks this count, so zero or negative values are stored as given.
        /// </summary>
        public int ImagesPerRow { get; set; }
    }

    public class EvaluationExportKineticsAffinityEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public bool IncludeOnOffRateMap { get; set; }
        public KineticsAffinityPurposeDal Purpose { get; set; }
        public bool IncludeRejectedSeries { get; set; }
    }

    public class EvaluationExportPlotEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public bool IncludeAdjustments { get; set; }
    }

    public class EvaluationExportPropertiesEntity : EvaluationExportBaseEntity
    {
    }

    public class EvaluationExportReportPointTableEntity : EvaluationExportBaseEntity
    {
    }

    public class EvaluationExportSensorgramEntity : EvaluationExportEvaluationItemBaseEntity
    {
    }

    /// <summary>
    /// Holds one group's include flag by string key; the legacy IsRejectedInEvaluation flag is
    /// still a public property, so it is still written and read.
    /// </summary>
    public class EvaluationExportSettingsGroupSelectionEntity
    {
        public string GroupKey { get; set; }
        public bool IsIncluded { get; set; }
        /// <summary>
        /// Old value for defining whether data is excluded. Left in to avoid breaking compatibility with files from older
        /// Not used anymore...
        /// </summary>
        public bool IsRejectedInEvaluation { get; set; }
    }

    /// <summary>
    /// Derives straight from the root base, so it has none of the group selection or table options.
    /// </summary>
    public class EvaluationExportSolventCorrectionEntity : EvaluationExportBaseEntity
    {
        public bool ImagesIncluded { get; set; }
        public ExportImageSizeDal ImageSize { get; set; }
        public ExportSortByChannelCycleDal SortBy { get; set; }
        public ExportImagePositionDal ImagePosition { get; set; }
        public int ImagesPerRow { get; set; }
    }
}
