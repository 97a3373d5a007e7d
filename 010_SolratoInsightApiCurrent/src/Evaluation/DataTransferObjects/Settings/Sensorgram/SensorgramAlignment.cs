/*
 * Alignment of sensorgrams: the X and Y alignments each take a type as EnumData and a target as
 * text, and normalization has an on/off flag with its own type and target.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Sensorgram
{
  public class SensorgramAlignment
  {
    public EnumData XAxisAlignmentType { get; set; }

    public string XAxisAlignTo { get; set; }

    public EnumData YAxisAlignmentType { get; set; }

    public string YAxisAlignTo { get; set; }

    public bool UseNormalization { get; set; }

    public EnumData NormalizeAlignmentType { get; set; }

    public string NormalizeAlignTo { get; set; }
  }
}
