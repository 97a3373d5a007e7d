/*
 * Report tool state: settings, a flag for applying them as a method, and a method preview. The
 * settings hold legacy and inclusion flags, a comment and one state per evaluation item. Each item
 * state lists selectable thumbnails, charts, heat maps, bin charts and tables, and each table
 * selects rows and columns. The preview has a version number and sections of key/value parameter
 * strings.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ReportTool
{
    public class ReportToolEntity
    {
        public ReportToolSettingsEntity Settings { get; set; }
        public bool ApplySettingsAsMethod { get; set; }
        public ReportToolMethodPreviewEntity MethodPreview { get; set; }
    }

    public class ReportToolSettingsEntity
    {
        public bool FromLegacy { get; set; }
        public bool IncludeEvaluationProperties { get; set; }
        public bool IncludeRunProperties { get; set; }
        public string Comment { get; set; }
        public EvaluationItemStateEntity[] EvaluationItemStates { get; set; }
    }

    public class EvaluationItemStateEntity
    {
        public string Name { get; set; }
        public int ColumnCount { get; set; }
        public SelectableItemEntity[] Thumbnails { get; set; }
        public ChartEntity[] Charts { get; set; }
        public ChartEntity[] OnOffRateCharts { get; set; }
        public ChartEntity[] KdCharts { get; set; }
        public SelectableItemEntity[] HeatMaps { get; set; }
        public SelectableItemEntity[] BinCharts { get; set; }
        public TableEntity[] Tables { get; set; }
    }

    /// <summary>
    /// KnownType lets a DataContract serializer accept a ChartEntity wherever a
    /// SelectableItemEntity is declared, as in the Thumbnails, HeatMaps and BinCharts arrays.
    /// </summary>
    [System.Runtime.Serialization.KnownType(typeof(ChartEntity))]
    public class SelectableItemEntity
    {
        public string Id { get; set; }
        public bool Selected { get; set; }
    }

    public class ChartEntity : SelectableItemEntity
    {
        public string Comment { get; set; }
    }

    public class TableEntity
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public SelectableItemEntity[] Columns { get; set; }
        public SelectableItemEntity[] Rows { get; set; }
    }

    public class ReportToolMethodPreviewEntity
    {
        /// <summary>
        /// Named negative values for Version. As const fields, their values are copied into any
        /// code that reads them when that code is compiled.
        /// </summary>
        public const int NoSettingsDefinedVersion = -1;
        public const int NoPreviewAvailableVersion = -2;

        public int Version { get; set; }

        public List<ReportToolMethodPreviewSectionEntity> Data { get; set; }
    }

    public class ReportToolMethodPreviewParameterEntity
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class ReportToolMethodPreviewSectionEntity
    {
        public string Section { get; set; }
        public List<ReportToolMethodPreviewParameterEntity> Parameters { get; set; }
    }
}
