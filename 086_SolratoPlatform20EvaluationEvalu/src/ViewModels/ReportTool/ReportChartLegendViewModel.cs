/*
 * Bundles a legend title, the number of columns to lay it out in, and its entries for a report
 * chart view.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public class ReportChartLegendViewModel : PropertyChangedNotifier
    {
        public ReportChartLegendViewModel(string title, int columnCount, IEnumerable<ReportChartLegendItem> items)
        {
            Title = title;
            ColumnCount = columnCount;
            // The given sequence itself is stored, so a lazily evaluated sequence runs again each
            // time Items is enumerated.
            Items = items;
        }

        public string Title { get; }
        public IEnumerable<ReportChartLegendItem> Items { get; }

        public int ColumnCount { get; }
    }
}
