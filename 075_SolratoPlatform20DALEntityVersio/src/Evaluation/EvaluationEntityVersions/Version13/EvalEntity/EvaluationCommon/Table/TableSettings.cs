/*
 * Declares the general curve variables and the injection variables as two implicitly numbered
 * enums.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table
{
  /// <summary>
  /// ImmobilizedLigandLevel, the thirteenth member, has value 12.
  /// </summary>
  public enum GeneralVariableTypeDal
  {
    CurveId, RunNumber, CycleId, AnalysisStepPurpose, AnalysisStepName, Channel, FlowCell, Type, 
    Temperature, Excluded, Markers, ImmobilizedLigand, ImmobilizedLigandLevel
  }

  public enum InjectVariableTypeDal
  {
    // From SampleInfo
    Solution, Concentration, InjectionType, ControlType, MolecularWeight,
    ContactTime, DissociationTime, PreAnalyteSolution, PreAnalyteContactTime, 
    SckConcentration,
    MixSolution, MixRatio, 
    /// <summary>
    /// FlowRate is 12, making Dilution 13.
    /// </summary>
    FlowRate,

    // From Dilution
    Dilution
  }
}
