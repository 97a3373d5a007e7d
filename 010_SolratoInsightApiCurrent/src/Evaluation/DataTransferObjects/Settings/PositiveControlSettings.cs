/*
 * Describes a positive control: display text, solution, an optional concentration and the positive
 * control type; both adjustment-for-control types use it.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
  public class PositiveControlSettings
  {
    public string DisplayString { get; set; }

    public string Solution { get; set; }

    public NullableDoubleBase64 Concentration { get; set; }

    public EnumData PositiveControlType { get; set; }
  }
}
