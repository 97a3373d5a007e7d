/*
 * Lists acceptance states Undecided 0, Accepted 1 and Rejected 2.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings
{
  public enum AcceptanceStateDal
  {
    Undecided, Accepted, Rejected
  }
}
