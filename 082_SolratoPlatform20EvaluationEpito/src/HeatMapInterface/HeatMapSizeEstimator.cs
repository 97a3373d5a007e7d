/*
 * Proposes a heat-map length for one axis from its cell count and the longest header text on the
 * other axis, counted at nine pixels per character.
 */
using System;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface
{
  public static class HeatMapSizeEstimator
  {
    public static double PixelsPerCharacter { get; } = 9.0;
    public static double HeaderMinimumSize { get; } = 50.0;
    public static double HeaderMaxSizeFactor { get; } = 0.2;

    public static double GetProposedHeatMapSizeForAxis(ITableAxis axis, ITableAxis other, double cellSize, double minimumSize)
    {
      double pixelsPerCharacter = PixelsPerCharacter;
      double headerMaxSizeFactor = HeaderMaxSizeFactor;
      double maximumOppositeSize = Math.Max(HeaderMinimumSize, Enumerable.Range(0, other.NumHeaders).Select(i => other.GetText(i).Length * pixelsPerCharacter).Max());
      // Example: a longest opposite header of 10 characters gives max(50, 90) = 90 for the header
      // band; 90 / 0.2 = 450, and 20 cells of 15 pixels give max(390, 450) = 450 before the
      // minimum size applies.
      double oppositeSideComponentSizeForCentalApproveMax = maximumOppositeSize* (1 / headerMaxSizeFactor);
      double proposedSize = Math.Max(axis.NumHeaders * cellSize + maximumOppositeSize, oppositeSideComponentSizeForCentalApproveMax);
      return Math.Max(minimumSize, proposedSize);
    }
  }
}
