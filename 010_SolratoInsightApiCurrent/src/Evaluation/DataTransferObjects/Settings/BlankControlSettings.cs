/*
 * Describes a blank control: display text, solution, a concentration that may be absent, and the
 * blank control type as EnumData.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
  public class BlankControlSettings
  {
    public string DisplayString { get; set; }

    public string Solution { get; set; }

    public NullableDoubleBase64 Concentration { get; set; }

    public EnumData BlankControlType { get; set; }
  }
}
