/*
 * Renders report images as streams: thumbnails and charts for an item's group, chart legends,
 * point-shape markers and result status icons.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using System.IO;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    public interface IReportToolImageCreator
    {
        Stream CreateThumbnail(int width, int height, string itemName, int groupIndex);

        /// <summary>
        /// A chart is chosen by item name, group index and chart index, and the two flags pick the
        /// on/off-rate or KD variant. CreateLegend takes the same arguments so it can match a
        /// chart.
        /// </summary>
        Stream CreateChart(int width, int height, string itemName, int groupIndex, int chartIndex, bool isOnOffrateChart, bool isKdChart);

        Stream CreateLegend(int width, int height, string itemName, int groupIndex, int chartIndex, bool isOnOffrateChart, bool isKdChart);

        Stream CreateShapeImage(ChartPointShape shape, Color color);

        Stream ResultStatusImage(ReportResultStatusType status);
    }
}
