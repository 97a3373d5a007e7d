/*
 * Lists control types; None is last at 5, so the default value is Sample.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment
{
  public enum ReportPointControlTypeDal
  {
    Sample, PositiveControl, NegativeControl, Blank, Conc0, None
  }
}
