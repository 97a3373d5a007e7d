/*
 * Lists the nesting orders of run, cycle, channel or flow cell, and curve.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot
{
  public enum CombinationOrderDal
  {
    RunCycleChannelCurve, RunChannelCycleCurve, RunFlowcellCycleCurve, RunCycleFlowcellCurve
  }
}
