/*
 * Lists fitted parameter quantities, numbered Value 0, Tvalue 1 and StandardError 2.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters
{
  public enum FittedParameterTypeDal
  {
    Value,
    Tvalue,
    StandardError
  }
}
