/*
 * Lists boundary value kinds; Undefined is 0, so an unset value reads as Undefined.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot
{
  public enum BoundaryValueTypeDal
  {
    Undefined, Response, StandardDeviation, BindingLevel, PercentWithoutBindingBehaviorMarkerAboveCutOff
  }
}
