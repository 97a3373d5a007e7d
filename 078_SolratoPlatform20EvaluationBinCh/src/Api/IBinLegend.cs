using System.Collections.Generic;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Api.Legend;

namespace Solrato.Platform20.Evaluation.BinChart.Api
{
    /// <summary>
    /// Optional legend of the chart, which will be rendered in different positions based on the value of
    /// the LegendPosition
    /// </summary>
    public interface IBinLegend
    {
        /// <summary>
        /// Text that will be shown in legend as its title
        /// </summary>
        string Title { get; }
        /// <summary>
        /// Chart may be legended by ILegendItem objects. The list may be empty
        /// </summary>
        IList<ILegendItem> LegendItems { get; }
        /// <summary>
        /// Position of the legend relative to the chart, or ChartLegendPosition.Hidden
        /// </summary>
        ChartLegendPosition LegendPosition { get; }
    }
}
