/*
 * Border styles a heat-map cell's outline can take.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface
{
  public enum HeatMapCellOutlineType
  {
    Line,
    Dashed,
    Thick
  }
}
