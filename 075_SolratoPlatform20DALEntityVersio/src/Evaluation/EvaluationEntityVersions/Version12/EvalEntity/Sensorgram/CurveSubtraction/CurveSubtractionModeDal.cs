/*
 * Lists curve subtraction modes; NoSubtraction is 0, so an unset value means no subtraction.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.CurveSubtraction
{
  public enum CurveSubtractionModeDal
  {
    NoSubtraction,
    SubtractBlankDefinition,
    SubtractCycle
  }
}
