/*
 * Lists curve analysis modes: None 0, Pla 1, Ec50 2; None is the default.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis
{
  public enum CurveAnalysisModeDal
  {
    None, Pla, Ec50
  }
}
