/*
 * Turns a legacy report-tool settings string into the current settings entity. The string is first
 * upgraded as JSON, then parsed into a legacy settings object, then copied field by field into a
 * new entity tree. The static class holds no state apart from two fixed lists of property names,
 * which decide two inclusion flags. Convert is the entry point and runs these three steps in
 * order.
 */
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version17To18.ReportToolSettingConversion
{
    internal static class ReportToolEntityConverter
    {
        /// <summary>
        /// If any name in the legacy evaluationProperties list exactly matches one of these,
        /// IncludeEvaluationProperties becomes true; the match is case-sensitive.
        /// </summary>
        private static readonly string[] EvaluationProperties = {"Name", "Path", "ModifiedBy", "DateModified", "RunNames"};
        /// <summary>
        /// Checked against the same legacy list as EvaluationProperties, so one list can set both
        /// flags. For example, ["Name", "RunProperties"] sets both to true, and ["RunProperties"]
        /// alone sets only IncludeRunProperties.
        /// </summary>
        private static readonly string[] RunProperties = {"RunProperties"};

        public static Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ReportToolSettingsEntity Convert(string legacySettings)
        {
            // Null or empty input gives null, not an empty entity, so callers must handle a null
            // result.
            if (string.IsNullOrEmpty(legacySettings))
                return null;

            // The upgrade runs before parsing, so the parser reads the upgraded text rather than
            // the legacy string.
            var upgraded = new ReportToolSettingJsonUpgrade().Upgrade(legacySettings);
            var root = ReportToolSettingsParser.ParseJson(upgraded);
            return ConvertToEntity(root);
        }

        /// <summary>
        /// Expects a parsed root whose reportSettings, evaluationProperties, evaluationItemStates,
        /// CurveGroups, Tables, Columns and Rows are all non-null, since they are read without
        /// checks. When OnOffRateCurveGroup, KdCurveGroup, Heatmaps or Bincharts is null, the
        /// matching property stays null rather than becoming an empty array.
        /// </summary>
        private static Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ReportToolSettingsEntity ConvertToEntity(ReportToolLegacySettings root)
        {
            // FromLegacy is always set to true here, which marks every entity built by this
            // converter as coming from legacy settings.
            return new Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ReportToolSettingsEntity
            {
                FromLegacy = true,
                Comment = root.reportSettings.comment,
                IncludeEvaluationProperties = root.reportSettings.evaluationProperties.Any(v => EvaluationProperties.Contains(v)),
                IncludeRunProperties = root.reportSettings.evaluationProperties.Any(v => RunProperties.Contains(v)),
                EvaluationItemStates = root.evaluationItemStates
                    .Select(e => new Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.EvaluationItemStateEntity
                    {
                        Name = e.Name,
                        ColumnCount = e.columnCount,
                        Charts = e.CurveGroups.Charts
                            .Select(c => new Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ChartEntity { Id = c.Id, Selected = c.Selected, Comment = c.Comment })
                            .ToArray(),
                        Thumbnails = e.CurveGroups.Thumbnails
                            .Select(c => new Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.SelectableItemEntity { Id = c.Id, Selected = c.Selected })
                            .ToArray(),
                        Tables = e.Tables
                            .Select(t => new Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.TableEntity
                            {
                                Id = t.Id,
                                Name = t.Name,
                                Columns = t.Columns.Select(c => new Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.SelectableItemEntity { Id = c.Id, Selected = c.Selected }).ToArray(),
                                Rows = t.Rows.Select(c => new Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.SelectableItemEntity { Id = c.Id, Selected = c.Selected }).ToArray()
                            })
                            .ToArray(),
                        OnOffRateCharts = e.OnOffRateCurveGroup?.Charts
                            .Select(c => new Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ChartEntity { Id = c.Id, Selected = c.Selected, Comment = c.Comment })
                            .ToArray(),
                        KdCharts = e.KdCurveGroup?.Charts
                            .Select(c => new Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ChartEntity { Id = c.Id, Selected = c.Selected, Comment = c.Comment })
                            .ToArray(),
                        HeatMaps = e.Heatmaps?
                            .Select(c => new Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.SelectableItemEntity { Id = c.Id, Selected = c.Selected })
                            .ToArray(),
                        BinCharts = e.Bincharts?
                            .Select(c => new Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.SelectableItemEntity { Id = c.Id, Selected = c.Selected })
                            .ToArray(),
                    })
                    .ToArray(),
            };
        }
    }
}
