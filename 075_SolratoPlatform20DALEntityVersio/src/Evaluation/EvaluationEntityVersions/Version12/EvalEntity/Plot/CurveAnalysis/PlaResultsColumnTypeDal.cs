/*
 * Lists Pla result table columns, twelve members numbered 0 to 11, from GroupName to FitMessage.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis
{
  public enum PlaResultsColumnTypeDal
  {
    GroupName,
    Control,
    Sample,
    RelativePotency,
    CommonSlope,
    CommonR2,
    ControlSlope,
    SampleSlope,
    ControlR2,
    SampleR2,
    SlopeRatio,
    FitMessage
  }
}
