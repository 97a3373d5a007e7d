/*
 * Lists plot curve grouping modes, Channel 0 through Custom 3.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot
{
  public enum PlotCurveGroupingModeDal
  {
      Channel, AllCurves, ChannelByChannel, Custom
  }
}
