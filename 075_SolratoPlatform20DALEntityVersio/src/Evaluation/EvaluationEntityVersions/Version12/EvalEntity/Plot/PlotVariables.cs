/*
 * Declares the response kinds and plot variable kinds; RelativeResponse and CurveId are 0, the
 * default of each.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot
{
  public enum ResponseTypeDal
  {
    RelativeResponse, AbsoluteResponse, AdjustedResponse
  }

  public enum VariableTypeDal
  {
    CurveId, RunNumber, CycleId, Ligand, AnalysisStepPurpose, InjectionType, ControlType, 
    InjectMetadata, Channel, Type, Solution, Concentration, Excluded, Markers
  }
}
