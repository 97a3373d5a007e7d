/*
 * Lists blank subtraction modes; NoSubtraction is 0, so it is the enum's default value.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.BlankSubtraction
{
  public enum BlankSubtractionModeDal
  {
    NoSubtraction, SubtractSameSolutionBlanks, SubtractBlanksInSearchScope, SubtractManualSelectedBlanks
  }
}
