/*
 * Declares expression fit messages and whether a parameter is fitted or constant; NoFitPerformed
 * and Fit, both 0, are the defaults.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions
{
  public enum ExpressionMessageDal
  {
    NoFitPerformed,
    FitSuccessful,
    CalculationError,
    TwoUniqueValuesRequired,
    ThreeUniqueValuesRequired,
    FourUniqueValuesRequired
  }
  
  public enum ParameterFitTypeDal
  {
    Fit, Constant
  }
}
