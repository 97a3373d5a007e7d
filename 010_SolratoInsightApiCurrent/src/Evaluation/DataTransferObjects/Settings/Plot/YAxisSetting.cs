/*
 * Y axis choice: axis and response types as EnumData, plus a report point and a variable name as
 * strings.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot
{
  public class YAxisSetting
  {
    public EnumData AxisType { get; set; }

    public string ReportPoint { get; set; }

    public EnumData ResponseType { get; set; }

    public string Variable { get; set; }
  }
}
