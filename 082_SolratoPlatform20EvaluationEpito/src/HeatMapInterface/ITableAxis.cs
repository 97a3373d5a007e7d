/*
 * One heat-map axis: its title, header count, header texts and header clicks.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface
{
  public interface ITableAxis
  {
    string AxisText { get; }
    int NumHeaders { get; }

    string GetText(int header);
    void HeaderClicked(int header);
  }
}
