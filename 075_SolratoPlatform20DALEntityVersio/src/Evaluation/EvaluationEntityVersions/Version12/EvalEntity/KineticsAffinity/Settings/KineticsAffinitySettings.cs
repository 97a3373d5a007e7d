/*
 * Enums for grouping mode, purpose and thumbnail kind; only KineticGroupingModeDal gives explicit
 * values, Serial 0 and Parallel 1.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings
{
  public enum KineticGroupingModeDal
  {
    Serial = 0,
    Parallel = 1,
  }

  public enum KineticsAffinityPurposeDal
  {
    KineticsAffinity, Kinetics, Affinity
  }

  public enum ThumbnailTypeDal
  {
    Kinetics,Affinity
  }
}
