/*
 * Lists acceptance states; Undecided is 0 and therefore the default.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings
{
  public enum AcceptanceStateDal
  {
    Undecided, Accepted, Rejected
  }
}
