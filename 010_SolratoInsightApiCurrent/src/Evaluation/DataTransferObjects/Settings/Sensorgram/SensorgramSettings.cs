/*
 * Collects sensorgram view settings: alignment, the two-source injection assignment, subtraction,
 * data grouping, a ColorBy string and the range removal flags.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Sensorgram
{
  public class SensorgramSettings
  {
    public SensorgramAlignment Alignment { get; set; }

    public InjectionAssignment InjectionAssignment { get; set; }

    public SensorgramSubtraction SensorgramSubtraction { get; set; }

    public SensorgramDataGrouping DataGrouping { get; set; }

    public string ColorBy { get; set; }

    public RemoveRangeSettings RemoveRange { get; set; }
  }
}
