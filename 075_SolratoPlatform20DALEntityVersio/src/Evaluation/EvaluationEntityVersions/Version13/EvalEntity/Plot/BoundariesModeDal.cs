/*
 * Lists boundary modes from None 0 to Ranking 4.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot
{
  public enum BoundariesModeDal
  {
    None, CutOffControlBased, CutOffBindingLevelScreen, CutOffManual, Ranking
  }
}
