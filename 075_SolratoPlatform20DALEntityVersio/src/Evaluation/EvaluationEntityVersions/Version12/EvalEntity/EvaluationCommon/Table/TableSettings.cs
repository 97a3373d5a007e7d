/*
 * Lists general curve variables and injection variables as two enums whose members take implicit
 * values from 0 in declaration order.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table
{
  public enum GeneralVariableTypeDal
  {
    CurveId, RunNumber, CycleId, AnalysisStepPurpose, AnalysisStepName, Channel, FlowCell, Type, 
    Temperature, Excluded, Markers, ImmobilizedLigand, ImmobilizedLigandLevel
  }

  /// <summary>
  /// Dilution sits after the sample-information members, so its value is 13, one past FlowRate at
  /// 12.
  /// </summary>
  public enum InjectVariableTypeDal
  {
    // From SampleInfo
    Solution, Concentration, InjectionType, ControlType, MolecularWeight,
    ContactTime, DissociationTime, PreAnalyteSolution, PreAnalyteContactTime, 
    SckConcentration,
    MixSolution, MixRatio, 
    FlowRate,

    // From Dilution
    Dilution
  }
}
