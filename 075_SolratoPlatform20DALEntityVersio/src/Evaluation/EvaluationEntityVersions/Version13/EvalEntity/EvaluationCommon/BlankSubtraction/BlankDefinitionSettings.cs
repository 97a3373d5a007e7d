/*
 * Declares blank search dimension, search scope and blank type enums; the first member of each,
 * value 0, is its default.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.BlankSubtraction
{
  public enum BlankDefinitionSearchDimensionDal
  {
    WithinChannel, WithinCycle
  }

  public enum BlankDefinitionSearchScopeDal
  {
    Preceding, Following, Nearest, AverageOfNearest
  }

  public enum BlankDefinitionTypeDal
  {
    NegativeControl, BlankControl, SampleWithZeroConcentration
  }
}
