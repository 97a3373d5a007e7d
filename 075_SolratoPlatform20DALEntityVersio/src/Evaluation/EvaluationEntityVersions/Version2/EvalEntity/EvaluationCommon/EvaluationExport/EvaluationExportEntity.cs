using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// Base class of all EvaluationExport related entities.
    /// </summary>
    public abstract class EvaluationExportBaseEntity
    {
        /// <summary>
        /// Gets or sets the item ID.
        /// The item targeted for export.
        /// </summary>
        /// <value>
        /// The item ID.
        /// </value>
        public Guid ItemId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether item/element is included [for export in full report from workflow exporter].
        /// </summary>
        /// <value>
        ///   <c>true</c> if this item is included; otherwise, <c>false</c>.
        /// </value>
        public bool IsIncluded { get; set; }
    }

    /// <summary>
    /// An entity for containing all Evaluation Exports.
    /// </summary>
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
        /// Gets or sets the export items.
        /// </summary>
        /// <value>
        /// The export items.
        /// </value>
        [DataMember]
        public List<EvaluationExportBaseEntity> ExportItems { get; set; }
    }

    /// <summary>
    /// Base class of all EvaluationExport related entities with <see cref="EvaluationExportSettingsGroupSelectionEntity"/>.
    /// </summary>
    public abstract class EvaluationExportEvaluationItemBaseEntity : EvaluationExportBaseEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether images are included.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [images included]; otherwise, <c>false</c>.
        /// </value>
        public bool ImagesIncluded { get; set; }

        /// <summary>
        /// Gets or sets the export settings group selection list with the is included and is rejected per group.
        /// </summary>
        /// <value>
        ///   The list of groups selection.
        /// </value>
        public List<EvaluationExportSettingsGroupSelectionEntity> GroupsSelection { get; set; }

        /// <summary>
        /// Gets or sets the size of the image.
        /// </summary>
        /// <value>
        /// The size of the image.
        /// </value>
        public ExportImageSizeDal ImageSize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to include injections [excluded] and [rejected] curves.
        /// </summary>
        /// <value>
        /// <c>true</c> if [include rejected and excluded data]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeRejectedAndExcludedData { get; set; }

        /// <summary>
        /// Gets or sets the table column option.
        /// </summary>
        /// <value>
        /// The table column option.
        /// </value>
        public ExportTableColumnOptionDal TableColumnOption { get; set; }

        /// <summary>
        /// Gets or sets the image position.
        /// </summary>
        /// <value>
        /// The image position.
        /// </value>
        public ExportImagePositionDal ImagePosition { get; set; }

        /// <summary>
        /// Gets or sets the images per row.
        /// </summary>
        /// <value>
        /// The images per row.
        /// </value>
        public int ImagesPerRow { get; set; }
    }

    /// <summary>
    /// A entity for containing a Kinetics And Affinity based Evaluation Export related settings.
    /// </summary>
    public class EvaluationExportKineticsAffinityEntity : EvaluationExportEvaluationItemBaseEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether [include on off rate map].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [include on off rate map]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeOnOffRateMap { get; set; }

        /// <summary>
        /// Gets or sets the purpose.
        /// </summary>
        /// <value>
        /// The purpose.
        /// </value>
        public KineticsAffinity.Settings.KineticsAffinityPurposeDal Purpose { get; set; }
    }

    /// <summary>
    /// A entity for containing a Plot based Evaluation Export related settings.
    /// </summary>
    public class EvaluationExportPlotEntity : EvaluationExportEvaluationItemBaseEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether include applied blank Subtraction Adjustments and Adjustments during Export.
        /// </summary>
        /// <value>
        ///   <c>true</c> if include adjustments; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeAdjustments { get; set; }
    }

    /// <summary>
    /// A entity for containing a Properties Evaluation Export related settings.
    /// </summary>
    public class EvaluationExportPropertiesEntity : EvaluationExportBaseEntity
    {

    }

    /// <summary>
    /// A entity for containing a ReportPointTable based Evaluation Export related settings.
    /// </summary>
    public class EvaluationExportReportPointTableEntity : EvaluationExportBaseEntity
    {       

    }

    /// <summary>
    /// A entity for containing a Sensorgram based Evaluation Export related settings.
    /// </summary>
    public class EvaluationExportSensorgramEntity : EvaluationExportEvaluationItemBaseEntity
    {
        
    }

    /// <summary>
    /// Entity with is included and is rejected settings.
    /// </summary>
    public class EvaluationExportSettingsGroupSelectionEntity
    {
        /// <summary>
        /// Gets or sets the group key.
        /// The group curve target of this settings.
        /// </summary>
        /// <value>
        /// The group key.
        /// </value>
        public string GroupKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the item / group is included in export.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this item/group is included; otherwise, <c>false</c>.
        /// </value>
        public bool IsIncluded { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the item / group is rejected in evaluation workflow.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this item/group is rejected; otherwise, <c>false</c>.
        /// </value>
        public bool IsRejectedInEvaluation { get; set; }
    }

    /// <summary>
    /// A entity for containing a Solvent Correction based Evaluation Export related settings.
    /// </summary>
    public class EvaluationExportSolventCorrectionEntity : EvaluationExportBaseEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether images are included.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [images included]; otherwise, <c>false</c>.
        /// </value>
        public bool ImagesIncluded { get; set; }

        /// <summary>
        /// Gets or sets the size of the image.
        /// </summary>
        /// <value>
        /// The size of the image.
        /// </value>
        public ExportImageSizeDal ImageSize { get; set; }

        /// <summary>
        /// Gets or sets the sort by channel.
        /// </summary>
        /// <value>
        /// The sort by channel.
        /// </value>
        public ExportSortByChannelCycleDal SortBy { get; set; }

        /// <summary>
        /// Gets or sets the image position.
        /// </summary>
        /// <value>
        /// The image position.
        /// </value>
        public ExportImagePositionDal ImagePosition { get; set; }

        /// <summary>
        /// Gets or sets the images per row.
        /// </summary>
        /// <value>
        /// The images per row.
        /// </value>
        public int ImagesPerRow { get; set; }
    }
}
