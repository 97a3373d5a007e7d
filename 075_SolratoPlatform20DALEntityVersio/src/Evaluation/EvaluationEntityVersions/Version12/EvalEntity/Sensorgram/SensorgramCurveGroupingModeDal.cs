/*
 * Lists sensorgram grouping modes; None is 2, while Channel at 0 is the default.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram
{
  public enum SensorgramCurveGroupingModeDal
  {
      Channel, Cycle, None, Custom
  }
}
