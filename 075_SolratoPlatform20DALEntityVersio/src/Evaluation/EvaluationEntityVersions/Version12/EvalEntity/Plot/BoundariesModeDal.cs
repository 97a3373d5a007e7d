/*
 * Lists boundary modes, None first at 0, then three cut-off modes and Ranking at 4.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot
{
  public enum BoundariesModeDal
  {
    None, CutOffControlBased, CutOffBindingLevelScreen, CutOffManual, Ranking
  }
}
