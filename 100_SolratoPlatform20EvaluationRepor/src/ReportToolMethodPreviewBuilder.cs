/*
 * Turns report tool settings into a preview entity of text sections: a general settings section,
 * then one section per settings item. Each section lists key/value pairs, with flags shown as Yes
 * or No.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Enumerable = System.Linq.Enumerable;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models
{
    public class ReportToolMethodPreviewBuilder
    {
        public static ReportToolMethodPreviewEntity CreatePreview(ReportToolSettingsModel settings)
        {
            var result = new ReportToolMethodPreviewEntity {Version = 1};

            result.Data = new List<ReportToolMethodPreviewSectionEntity>
            {
                new ReportToolMethodPreviewSectionEntity
                {
                    Section = "General settings",
                    Parameters = new List<ReportToolMethodPreviewParameterEntity>
                    {
                        new ReportToolMethodPreviewParameterEntity
                        {
                            Key = "Include evaluation properties",
                            Value = AsYesNo(settings.IncludeEvaluationProperties)
                        },
                        new ReportToolMethodPreviewParameterEntity
                        {
                            Key = "Include run properties",
                            Value = AsYesNo(settings.IncludeRunProperties)
                        },
                        new ReportToolMethodPreviewParameterEntity
                        {
                            Key = "Notes",
                            Value = settings.Comment
                        }
                    }
                }
            };
            // Item sections follow the order of settings.Items, after the general section; ToList
            // runs each lazy parameter iterator once, at this point.
            result.Data.AddRange(settings.Items.Select(item => new ReportToolMethodPreviewSectionEntity
                {
                    Section = item.Name,
                    Parameters = CreateParameters(item).ToList()
                }
            ));
            return result;
        }

        /// <summary>
        /// Yields the item's rows in a fixed order. Overall inclusion, thumbnails, thumbnail column
        /// count and charts always come first. Kd, on-off rate, heat map and bin chart rows follow
        /// only when the item has them. Then comes one inclusion row per table, and last the
        /// selected column names of each included table.
        /// </summary>
        private static IEnumerable<ReportToolMethodPreviewParameterEntity> CreateParameters(ReportToolSettingItem item)
        {
            // Yes when anything in the item is selected: any group thumbnail, chart or image, the
            // Kd or on-off rate chart, or any table row.
            yield return new ReportToolMethodPreviewParameterEntity
            {
                Key = "Included in export",
                Value = AsYesNo(!item.IsNoneSelected())
            };
            yield return new ReportToolMethodPreviewParameterEntity
            {
                Key = "Thumbnails included",
                Value = AsYesNo(item.Groups.Select(g => g.ThumbnailSettings).Any(t => t.Selected))
            };
            yield return new ReportToolMethodPreviewParameterEntity
            {
                Key = "Thumbnail columns",
                Value = item.ColumnCount.ToString()
            };
            // Epitope binning items label their charts as sensorgrams; the value is Yes when any
            // group's chart is selected.
            yield return new ReportToolMethodPreviewParameterEntity
            {
                Key = item.IsEpitope() ? "Sensorgram included" : "Charts included",
                Value = AsYesNo(item.Groups.Select(g => g.ChartSettings).Any(t => t.Selected))
            };
            // These rows show the single chart's own selection, not an aggregate over groups.
            if (item.HaveOnOffRateChart)
            {
                yield return new ReportToolMethodPreviewParameterEntity
                {
                    Key = "On-off rate chart included",
                    Value = AsYesNo(item.OnOffRateChart.Selected)
                };
            }
            if (item.HaveKdChart)
            {
                yield return new ReportToolMethodPreviewParameterEntity
                {
                    Key = "KD chart included",
                    Value = AsYesNo(item.KdChart.Selected)
                };
            }
            if (item.HaveHeatMaps)
            {
                yield return new ReportToolMethodPreviewParameterEntity
                {
                    Key = "Heat maps included",
                    Value = AsYesNo(item.Groups.Select(g => g.HeatMapSettings).Any(h => h.Selected))
                };
            }
            if (item.HaveBinCharts)
            {
                yield return new ReportToolMethodPreviewParameterEntity
                {
                    Key = "Bin charts included",
                    Value = AsYesNo(item.Groups.Select(g => g.BinChartSettings).Any(h => h.Selected))
                };
            }
            // A table counts as included only when one of its rows is selected; selected columns
            // alone do not count.
            foreach (var table in item.Tables)
            {
                yield return new ReportToolMethodPreviewParameterEntity
                {
                    Key = $"Table '{table.Name}' included",
                    Value = AsYesNo(table.Rows.Any(h => h.Selected))
                };
            }
            // Column names are listed only for included tables, with the title on the first line
            // and empty keys after it so they read as one block. Example: table T with columns A
            // and B selected yields ('T' columns, A) and ('', B). A table with no selected columns
            // adds nothing.
            foreach (var table in item.Tables)
            {
                if (!table.Rows.Any(h => h.Selected))
                {
                    continue;
                }
                var columnNames = table.SelectedColumnNames();
                for (var idx = 0; idx < columnNames.Count; idx++)
                {
                    var title = idx == 0 ? $"'{table.Name}' columns" : "";
                    yield return new ReportToolMethodPreviewParameterEntity
                    {
                        Key = title,
                        Value = columnNames[idx]
                    };
                }
            }
        }

        private static string AsYesNo(bool value)
        {
            return value ? "Yes" : "No";
        }
    }
}
