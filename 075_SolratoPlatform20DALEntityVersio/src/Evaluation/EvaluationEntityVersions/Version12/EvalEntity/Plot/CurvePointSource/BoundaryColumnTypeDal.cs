/*
 * Lists boundary column kinds; None comes last at 8, so the default value 0 is CutOff.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurvePointSource
{
  public enum BoundaryColumnTypeDal
  {
    CutOff, Ranking, RankingValue, Slope, SlowDissociation, RLargerThanRmax, BindingBehaviorMarker, Multiple, None
  }
}
