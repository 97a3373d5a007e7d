/*
 * Contract for producing report images as streams. Thumbnails, charts and legends are addressed by
 * item name and group index, and charts and legends also by chart index. It also produces images
 * for chart point shapes in a given colour and for result status icons.
 */
using System.IO;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models
{
  public interface IReportToolImageCreator
  {
    Stream CreateThumbnail(int width, int height, string itemName, int groupIndex);
    Stream CreateChart(int width, int height, string itemName, int groupIndex, int chartIndex,
        bool isOnOffrateChart, bool isKdChart);
    Stream CreateLegend(int width, int height, string itemName, int groupIndex, int chartIndex,
        bool isOnOffrateChart, bool isKdChart);
    Stream CreateShapeImage(ChartPointShape shape, System.Windows.Media.Color color);

    Stream ResultStatusImage(ReportResultStatusType status);
  }
}
