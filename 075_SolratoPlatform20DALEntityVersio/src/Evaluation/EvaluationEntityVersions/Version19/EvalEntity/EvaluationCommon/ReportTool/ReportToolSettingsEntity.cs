/*
 * Captures report tool settings: include flags, a comment and a state for each evaluation item.
 * Each item state names its item, sets a column count and lists thumbnails, charts, heat maps, bin
 * charts and tables as selectable entries, and each table holds selectable rows and columns.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool
{
    public class ReportToolSettingsEntity
    {
        public bool FromLegacy
        { get; set; }
        public bool IncludeEvaluationProperties
        { get; set; }
        public bool IncludeRunProperties
        { get; set; }

        public string Comment
        { get; set; }

        public EvaluationItemStateEntity[] EvaluationItemStates
        { get; set; }
    }

    public class EvaluationItemStateEntity
    {
        public string Name
        { get; set; }
        public int ColumnCount
        { get; set; }

        public SelectableItemEntity[] Thumbnails
        { get; set; }

        public ChartEntity[] Charts
        { get; set; }

        public ChartEntity[] OnOffRateCharts
        { get; set; }

        public ChartEntity[] KdCharts
        { get; set; }

        public SelectableItemEntity[] HeatMaps
        { get; set; }

        public SelectableItemEntity[] BinCharts
        { get; set; }

        public TableEntity[] Tables
        { get; set; }
    }

    /// <summary>
    /// The KnownType entry lets a ChartEntity be serialized where a SelectableItemEntity is
    /// declared.
    /// </summary>
    [System.Runtime.Serialization.KnownType(typeof(ChartEntity))]
    public class SelectableItemEntity
    {
        public string Id
        { get; set; }

        public bool Selected
        { get; set; }
    }

    /// <summary>
    /// A selectable entry that also carries a comment; the three chart arrays use this type.
    /// </summary>
    public class ChartEntity: SelectableItemEntity
    {
        public string Comment
        { get; set; }
    }

    public class TableEntity
    {
        public string Id
        { get; set; }

        public string Name
        { get; set; }

        public SelectableItemEntity[] Columns
        { get; set; }

        public SelectableItemEntity[] Rows
        { get; set; }
    }
}
