/*
 * Lists blank subtraction modes from NoSubtraction 0, the default, to SubtractManualSelectedBlanks
 * 3.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.BlankSubtraction
{
  public enum BlankSubtractionModeDal
  {
    NoSubtraction, SubtractSameSolutionBlanks, SubtractBlanksInSearchScope, SubtractManualSelectedBlanks
  }
}
