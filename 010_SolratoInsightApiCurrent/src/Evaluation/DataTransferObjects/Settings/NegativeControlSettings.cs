/*
 * Describes a negative control in the same shape as the blank and positive controls: display text,
 * solution, optional concentration and type.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
  public class NegativeControlSettings
  {
    public string DisplayString { get; set; }

    public string Solution { get; set; }

    public NullableDoubleBase64 Concentration { get; set; }

    public EnumData NegativeControlType { get; set; }
  }
}
