/*
 * Holds report tool settings: a legacy flag, the property-inclusion flags, a comment and one state
 * per evaluation item. Each state lists its selectable thumbnails, charts, heat maps, bin charts
 * and tables.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool
{
    public class ReportToolSettingsEntity
    {
        public bool FromLegacy { get; set; }
        public bool IncludeEvaluationProperties { get; set; }
        public bool IncludeRunProperties { get; set; }
        public string Comment { get; set; }
        public EvaluationItemStateEntity[] EvaluationItemStates { get; set; }
    }

    /// <summary>
    /// All arrays are null until assigned. Charts, OnOffRateCharts and KdCharts hold ChartEntity,
    /// so each entry also carries a comment.
    /// </summary>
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
    /// Lets a ChartEntity stand where a SelectableItemEntity is declared, such as in Thumbnails or
    /// table Columns, when serialized.
    /// </summary>
    [KnownType(typeof(ChartEntity))]
    public class SelectableItemEntity
    {
        public string Id { get; set; }
        public bool Selected { get; set; }
    }

    /// <summary>
    /// Adds a comment to a selectable item.
    /// </summary>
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
}
