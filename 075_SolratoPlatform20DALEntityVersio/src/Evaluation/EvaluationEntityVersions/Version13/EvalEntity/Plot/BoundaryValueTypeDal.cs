/*
 * Lists boundary value types, Undefined 0 through PercentWithoutBindingBehaviorMarkerAboveCutOff
 * 4; Undefined is the default.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot
{
  public enum BoundaryValueTypeDal
  {
    Undefined, Response, StandardDeviation, BindingLevel, PercentWithoutBindingBehaviorMarkerAboveCutOff
  }
}
