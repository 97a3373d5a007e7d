/*
 * Lists the Ec50 result table columns in order, from GroupName at 0 to FitMessage at 4.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis
{
  public enum Ec50ResultsColumnTypeDal
  {
    GroupName,
    ControlName,
    NonControlName,
    RelativePotency,
    FitMessage
  }
}
