/*
 * Axis choices for a plot: an X axis, a Y axis and a right Y axis, the two Y axes sharing
 * YAxisSetting.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot
{
  public class AxisSettings
  {
    public XAxisSetting XAxis { get; set; }

    public YAxisSetting YAxis { get; set; }

    public YAxisSetting RightYAxis { get; set; }
  }
}
