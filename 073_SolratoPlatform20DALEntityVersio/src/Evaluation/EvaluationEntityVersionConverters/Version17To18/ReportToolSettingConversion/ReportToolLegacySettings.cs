/*
 * Plain classes that the legacy report tool settings JSON is deserialized into: top-level report
 * settings plus a list of per-item states, each state holding curve groups, heatmaps, bincharts
 * and tables built from selectable items. They carry data only and hold no logic.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version17To18.ReportToolSettingConversion
{
    /// <summary>
    /// Shape of the report tool settings JSON stored as text up to evaluation version 17; member
    /// names follow the stored keys.
    /// </summary>
    internal class ReportToolLegacySettings
    {
        /// <summary>
        /// Either member stays null when its key is absent from the JSON, so readers must check
        /// before walking it.
        /// </summary>
        public LegacyReportSettings reportSettings { get; set; }
        public List<LegacyEvaluationItemState> evaluationItemStates { get; set; }
    }

    internal class LegacyReportSettings
    {
        public string comment { get; set; }
        public List<string> evaluationProperties { get; set; }
    }

    internal class LegacyEvaluationItemState
    {
        public string Name { get; set; }
        public int columnCount { get; set; }
        public LegacyCurveGroup CurveGroups { get; set; }
        public LegacyCurveGroup OnOffRateCurveGroup { get; set; }
        public LegacyCurveGroup KdCurveGroup { get; set; }
        public List<LegacySelectableItem> Heatmaps { get; set; }
        public List<LegacySelectableItem> Bincharts { get; set; }
        public List<LegacyTable> Tables { get; set; }
    }

    internal class LegacyCurveGroup
    {
        public List<LegacyChart> Charts { get; set; }
        public List<LegacySelectableItem> Thumbnails { get; set; }
    }

    internal class LegacySelectableItem
    {
        public string Id { get; set; }
        public bool Selected { get; set; }
    }

    /// <summary>
    /// Adds a comment to a selectable item, so a chart in the JSON carries Id, Selected and
    /// Comment.
    /// </summary>
    internal class LegacyChart : LegacySelectableItem
    {
        public string Comment { get; set; }
    }

    internal class LegacyTable
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<LegacySelectableItem> Columns { get; set; }
        public List<LegacySelectableItem> Rows { get; set; }
    }
}
