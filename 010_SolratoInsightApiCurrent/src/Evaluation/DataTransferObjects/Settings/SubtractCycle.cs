/*
 * Names the cycle to subtract by number, along with its display text.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
  public class SubtractCycle
  {
    public short Cycle { get; set; }

    public string CycleDisplayString { get; set; }
  }
}
