/*
 * Chooses the subtraction type as EnumData and holds the settings for both blank and cycle
 * subtraction.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
  public class SensorgramSubtraction
  {
    public EnumData SubtractionType { get; set; }

    public SubtractBlank SubtractBlank { get; set; }

    public SubtractCycle SubtractCycle { get; set; }
  }
}
