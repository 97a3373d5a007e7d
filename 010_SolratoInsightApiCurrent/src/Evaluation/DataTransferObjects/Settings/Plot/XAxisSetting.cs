/*
 * X axis choice: axis type, report point, response type, variable and distribution order, which is
 * YAxisSetting plus DistributionOrder.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot
{
  public class XAxisSetting
  {
    public EnumData AxisType { get; set; }

    public string ReportPoint { get; set; }

    public EnumData ResponseType { get; set; }

    public string Variable { get; set; }

    public EnumData DistributionOrder { get; set; }
  }
}
