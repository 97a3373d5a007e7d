/*
 * Builds the caption data for one report chart. When a thumbnail is requested and the chart has
 * detailed caption data, the constructor fills Items with header/value pairs and leaves Name null.
 * Otherwise it sets Name to the chart caption and leaves Items empty. Chart is passed through
 * unchanged in both cases.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    /// <summary>
    /// Pairs a thumbnail chart view model with either a caption list (Items) or a single caption
    /// string (Name), never both.
    /// </summary>
    public class NamedChartViewModel : PropertyChangedNotifier
    {
        public NamedChartViewModel(ReportChart c, ThumbnailChartViewModel chart, bool thumbnail)
        {
            Chart = chart;

            // Create Caption text for Thumbnail
            if (thumbnail && c.ThumbnailCaptionDetailed != null)
            {
                // Fixed fields come first in the order Run, Ligand, Analyte, Sensorgram,
                // Temperature, Model, and are followed by both parameter lists; blank or
                // whitespace-only values produce no entry.
                var d = c.ThumbnailCaptionDetailed;
                if (!string.IsNullOrWhiteSpace(d.Run))
                {
                    Items.Add(new Detail("Run", d.Run));
                }

                if (!string.IsNullOrWhiteSpace(d.Ligand))
                {
                    Items.Add(new Detail("Ligand", d.Ligand));
                }

                if (!string.IsNullOrWhiteSpace(d.Sample))
                {
                    // The displayed header differs from the source field: the Sample value is
                    // shown as "Analyte", Curve as "Sensorgram" and GroupName as "Model".
                    Items.Add(new Detail("Analyte", d.Sample));
                }

                if (!string.IsNullOrWhiteSpace(d.Curve))
                {
                    Items.Add(new Detail("Sensorgram", d.Curve));
                }
                if (!string.IsNullOrWhiteSpace(d.Temperature))
                {
                    Items.Add(new Detail("Temperature", d.Temperature));
                }
                if (!string.IsNullOrWhiteSpace(d.GroupName))
                {
                    Items.Add(new Detail("Model", d.GroupName));
                }

                foreach (var parameter in d.Parameters1)
                {
                    // The null-conditional lets a null parameter entry count as blank, so it is
                    // skipped rather than dereferenced.
                    if (string.IsNullOrWhiteSpace(parameter?.Value))
                    {
                        continue;
                    }
                    Items.Add(new Detail(parameter.Name, parameter.Value));
                }
                foreach (var parameter in d.Parameters2)
                {
                    if (string.IsNullOrWhiteSpace(parameter?.Value))
                    {
                        continue;
                    }
                    Items.Add(new Detail(parameter.Name, parameter.Value));
                }

            }
            else
            {
                // Reached both for non-thumbnail use and for thumbnails without detailed caption
                // data.
                Name = c.ChartCaption;
            }
        }

        public string Name { get; }

        public ThumbnailChartViewModel Chart { get; }

        /// <summary>
        /// Created empty at construction, so bindings get an empty list rather than null when the
        /// caption path is taken.
        /// </summary>
        public List<Detail> Items { get; } = new List<Detail>();
    }

    public class Detail : PropertyChangedNotifier
    {
        public Detail(string header, string value)
        {
            Header = header;
            Value = value;
        }

        public string Header { get; }

        public string Value { get; }
    }
}
