/*
 * Flag values for corner marks on a cell; both can be set together.
 */
using System;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface
{
  [Flags]
  public enum CellMarkingTypes
  {
    None = 0,
    SquareCorners = 1,
    TriangleInCorner = 2
  }
}
