/*
 * Chart legend data: a title, the legend entries and the number of columns to lay them out in, all
 * fixed by the constructor. Items keeps the passed sequence itself, so a lazy sequence is
 * enumerated again on each read.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class ReportChartLegendViewModel : PropertyChangedNotifier
    {
        public string Title { get; }
        public IEnumerable<ReportChartLegendItem> Items { get; }
        public int ColumnCount { get; }

        public ReportChartLegendViewModel(string title, int columnCount, IEnumerable<ReportChartLegendItem> items)
        {
            Title = title;
            ColumnCount = columnCount;
            Items = items;
        }
    }
}
