/*
 * Builds report tool settings whose shape always comes from the current evaluation, then fills in
 * choices from earlier settings. UpdateToMatchEvaluation creates a fresh entity with one item
 * state per evaluation item. It then either migrates the old choices entry by entry or applies a
 * method's choices kind by kind. Items and tables are matched by name, and list entries by Id, or
 * by position when the source is flagged FromLegacy. The passed-in settings are only read; all
 * writes go to the new entity.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using System;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models
{
    public class ExportSettingsFactory
    {
        /// <summary>
        /// Only read, to size the item, group, image and table lists of each new settings entity.
        /// </summary>
        private readonly ReportEvaluation _reportEvaluation;

        public ExportSettingsFactory(ReportEvaluation reportEvaluation)
        {
            _reportEvaluation = reportEvaluation;
        }

        /// <summary>
        /// Entries of currentSettings with no counterpart in the evaluation are dropped, and
        /// evaluation entries with no counterpart keep the defaults set by
        /// CreateEvaluationItemStateEntity.
        /// </summary>
        public ReportToolSettingsEntity UpdateToMatchEvaluation(ReportToolSettingsEntity currentSettings, bool applyAsMethod)
        {
            ReportToolSettingsEntity settings = CreateSettingsForEvaluation();

            if (currentSettings == null)
            {
                // no settings, use the settings created for the evaluation
                return settings;
            }

            // Method rules spread a selection across all entries of the same kind; migration
            // copies entry by entry and also carries column counts and chart comments.
            if (applyAsMethod)
            {
                // apply the method
                ApplyAsMethod(settings, currentSettings);
            }
            else
            {
                // migrate old settings
                ApplyOldSettings(settings, currentSettings);
            }

            return settings;
        }

        private void ApplyOldSettings(ReportToolSettingsEntity settings, ReportToolSettingsEntity oldSettings)
        {
            // When true, every list below is copied by position instead of by Id, the table
            // columns included.
            bool migrateFromOldSettings = oldSettings.FromLegacy;

            // migrate general properties
            settings.Comment = oldSettings.Comment;
            settings.IncludeEvaluationProperties = oldSettings.IncludeEvaluationProperties;
            settings.IncludeRunProperties = oldSettings.IncludeRunProperties;

            // migrate the old user selections
            foreach (EvaluationItemStateEntity item in settings.EvaluationItemStates)
            {
                EvaluationItemStateEntity oldState =
                    oldSettings.EvaluationItemStates.FirstOrDefault(i => i.Name.Equals(item.Name));
                if (oldState == null)
                {
                    continue;
                }

                // Only migration copies the column count; applying a method leaves the default of
                // 4.
                item.ColumnCount = oldState.ColumnCount;

                UpdateList(item.Thumbnails, oldState.Thumbnails, migrateFromOldSettings);
                UpdateList(item.Charts, oldState.Charts, migrateFromOldSettings);
                // The new arrays are never null, though they may be empty; the check skips old
                // settings that lack such an array.
                if (item.OnOffRateCharts != null && oldState.OnOffRateCharts != null)
                {
                    UpdateList(item.OnOffRateCharts, oldState.OnOffRateCharts, migrateFromOldSettings);
                }
                if (item.KdCharts != null && oldState.KdCharts != null)
                {
                    UpdateList(item.KdCharts, oldState.KdCharts, migrateFromOldSettings);
                }
                UpdateList(item.BinCharts, oldState.BinCharts, migrateFromOldSettings);
                UpdateList(item.HeatMaps, oldState.HeatMaps, migrateFromOldSettings);

                foreach (TableEntity table in item.Tables)
                {
                    TableEntity oldTable = oldState.Tables.FirstOrDefault(t => t.Name.Equals(table.Name));

                    // This fallback can hand the same old table named "Table" to every unmatched
                    // table of the item, so each of them takes its row and column choices.
                    if (oldTable == null)
                    {
                        // check if legacy and default name of 'Table'
                        oldTable = oldState.Tables.FirstOrDefault(t => t.Name.Equals("Table"));
                    }

                    if (oldTable == null)
                    {
                        continue;
                    }

                    UpdateList(table.Rows, oldTable.Rows, migrateFromOldSettings);
                    UpdateList(table.Columns, oldTable.Columns, migrateFromOldSettings);
                }
            }
        }

        /// <summary>
        /// Legacy copying goes by index: extra new entries keep their current value and extra old
        /// ones are ignored. Otherwise each entry takes Selected from the first old entry with the
        /// same Id. Entries with no match become false, which also turns off columns that start
        /// selected. Example: new Ids A, B, C and old B selected, D selected give A false, B true,
        /// C false.
        /// </summary>
        private static void UpdateList(SelectableItemEntity[] ta, SelectableItemEntity[] old, bool applyAsLegacy)
        {
            if (applyAsLegacy)
            {
                for (int i = 0; i < ta.Length; i++)
                {
                    SelectableItemEntity selectable = ta[i];
                    if (i < old.Length)
                    {
                        selectable.Selected = old[i].Selected;
                    }
                }
                return;
            }

            foreach (var item in ta)
            {
                item.Selected = old.FirstOrDefault(o => item.Id.Equals(o.Id))?.Selected ?? false;
            }
        }

        /// <summary>
        /// Matching works as for selectable items and also copies Comment, but a chart with no old
        /// match keeps its current values instead of being cleared. Kd and on-off rate charts all
        /// share one fixed Id, so when matched by Id every one of them copies the first old chart
        /// of its kind.
        /// </summary>
        private static void UpdateList(ChartEntity[] ta, ChartEntity[] old, bool applyAsLegacy)
        {
            if (applyAsLegacy)
            {
                for (int i = 0; i < ta.Length; i++)
                {
                    ChartEntity chartEntity = ta[i];
                    if (i < old.Length)
                    {
                        chartEntity.Selected = old[i].Selected;
                        chartEntity.Comment = old[i].Comment;
                    }
                }
                return;
            }

            foreach (var item in ta)
            {
                ChartEntity oldItem = old.FirstOrDefault(o => item.Id.Equals(o.Id));
                if (oldItem != null)
                {
                    item.Selected = oldItem.Selected;
                    item.Comment = oldItem.Comment;
                }
            }
        }

        /// <summary>
        /// Each thumbnail, chart, bin chart and heat map entry becomes selected when any entry of
        /// the same kind in the method's matching item was selected, so the choice is all or
        /// nothing per kind. Example: a method item with one of three charts selected turns on all
        /// five charts of the new item. Column counts and chart comments are not taken.
        /// </summary>
        private static void ApplyAsMethod(ReportToolSettingsEntity settings, ReportToolSettingsEntity method)
        {
            // migrate general properties
            settings.Comment = method.Comment;
            settings.IncludeEvaluationProperties = method.IncludeEvaluationProperties;
            settings.IncludeRunProperties = method.IncludeRunProperties;

            // migrate the old user selections
            foreach (EvaluationItemStateEntity item in settings.EvaluationItemStates)
            {
                EvaluationItemStateEntity methodState =
                    method.EvaluationItemStates.FirstOrDefault(i => i.Name.Equals(item.Name));

                if (methodState == null)
                {
                    continue;
                }

                foreach (SelectableItemEntity thumbnail in item.Thumbnails)
                {
                    thumbnail.Selected = methodState.Thumbnails.Any(t => t.Selected);
                }
                foreach (ChartEntity chart in item.Charts)
                {
                    chart.Selected = methodState.Charts.Any(t => t.Selected);
                }
                foreach (SelectableItemEntity chart in item.BinCharts)
                {
                    chart.Selected = methodState.BinCharts.Any(c => c.Selected);
                }
                foreach (SelectableItemEntity chart in item.HeatMaps)
                {
                    chart.Selected = methodState.HeatMaps.Any(c => c.Selected);
                }
                foreach (ChartEntity chart in item.KdCharts)
                {
                    // A null array in the method item counts as nothing selected, so these charts
                    // end up cleared.
                    chart.Selected = methodState.KdCharts?.Any(c => c.Selected) == true;
                }
                foreach (ChartEntity chart in item.OnOffRateCharts)
                {
                    chart.Selected = methodState.OnOffRateCharts?.Any(c => c.Selected) == true;
                }

                foreach (TableEntity table in item.Tables)
                {
                    TableEntity methodTable = methodState.Tables.FirstOrDefault(t => t.Name.Equals(table.Name));

                    if (methodTable == null)
                    {
                        continue;
                    }

                    // update rows
                    foreach (SelectableItemEntity row in table.Rows)
                    {
                        // Rows follow the same any-selected rule, while the columns below keep
                        // their individual choices, by position for a legacy method and by Id
                        // otherwise.
                        row.Selected = methodTable.Rows.Any(r => r.Selected);
                    }

                    // update columns
                    UpdateList(table.Columns, methodTable.Columns, method.FromLegacy);
                }
            }
        }

        /// <summary>
        /// Creates a new entity on every call, with an empty comment and both property sections
        /// switched on, so none of its arrays are shared with the caller's settings.
        /// </summary>
        private ReportToolSettingsEntity CreateSettingsForEvaluation()
        {
            return new ReportToolSettingsEntity
            {
                Comment = "",
                IncludeEvaluationProperties = true,
                IncludeRunProperties = true,
                EvaluationItemStates = _reportEvaluation.EvaluationItems.Select(CreateEvaluationItemStateEntity).ToArray()
            };
        }

        /// <summary>
        /// Creates one chart and one thumbnail entry per curve group, keyed by the group key, and
        /// bin chart and heat map entries per matching image. Kd and on-off rate entries are made
        /// per chart and stay empty unless the item is kinetics/affinity with that group. Tables
        /// are keyed by name, with one entry per grid row and column.
        /// </summary>
        private static EvaluationItemStateEntity CreateEvaluationItemStateEntity(ReportEvaluationItemBase item)
        {
            const int defaultColumnCount = 4;

            // Only column entries start selected; all other entries start false until copied. A
            // column with TopHeader "Rate" and Header "Value" gets the Id "Rate;Value".
            var itemState = new EvaluationItemStateEntity
            {
                ColumnCount = defaultColumnCount,
                Name = item.Name,
                Charts = item.CurveGroups.Select(g => new ChartEntity()
                {
                    Id = g.GroupKey
                }).ToArray(),
                Thumbnails = item.CurveGroups.Select(g => new SelectableItemEntity()
                {
                    Id = g.GroupKey
                }).ToArray(),
                BinCharts = item.CurveGroups.SelectMany(CreateImageSelectable<ReportImageItemBinChart>).ToArray(),
                HeatMaps = item.CurveGroups.SelectMany(CreateImageSelectable<ReportImageItemHeatMap>).ToArray(),
                OnOffRateCharts = (item as ReportEvaluationItemKineticsAffinity)?.OnOffRateCurveGroup
                                      ?.Charts.Select(g => new ChartEntity()
                                      {
                                          Id = "OnOffRate"
                                      })
                                      .ToArray() ?? new ChartEntity[0],
                KdCharts = (item as ReportEvaluationItemKineticsAffinity)?.KdCurveGroup?.Charts.Select(g => new ChartEntity()
                               {
                                   Id = "Kd"
                               })
                               .ToArray() ?? new ChartEntity[0],
                Tables = item.Tables.Select(t => new TableEntity()
                {
                    Id = t.Name,
                    Name = t.Name,
                    Rows = t.Grid.Rows.Select(r => new SelectableItemEntity()
                    {
                        Id = r.Id,
                    }).ToArray(),
                    Columns = t.Grid.Columns.Select(r => new SelectableItemEntity()
                    {
                        Id = r.TopHeader + ";" + r.Header,
                        Selected = true,
                    }).ToArray()
                }).ToArray(),
            };

            return itemState;
        }

        /// <summary>
        /// Yields one entry per image of type T, each carrying the group's key. A group without
        /// such an image adds nothing, and a group with two such images adds two entries with the
        /// same Id. ReportToolSettingItem hands these entries out in group order.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<SelectableItemEntity> CreateImageSelectable<T>(ReportCurveGroup g)
        {
            return g.Images.Where(i => i is T).Select(i => new SelectableItemEntity()
            {
                Id = g.GroupKey
            });
        }
    }
}
