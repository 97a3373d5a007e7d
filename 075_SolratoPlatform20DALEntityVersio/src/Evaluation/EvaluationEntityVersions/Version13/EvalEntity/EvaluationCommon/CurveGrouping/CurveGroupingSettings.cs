/*
 * Declares curve grouping choices, injection grouping kinds, scale modes and thumbnail sizes, each
 * numbered implicitly from 0.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping
{
  /// <summary>
  /// General choices run 0 to 10 with AllCurvesGroupingChoice as the default, sample information
  /// choices 11 to 21, mix choices 22 and 23, and DilutionGroupingChoice 24.
  /// </summary>
  public enum GroupingChoiceType
  {
    // General
    AllCurvesGroupingChoice, RunGroupingChoice, AnalysisStepPurposeGroupingChoice, 
    AnalysisStepNameGroupingChoice, TemperatureGroupingChoice, CurveTypeGroupingChoice,
    FlowCellGroupingChoice, ChannelGroupingChoice, ChannelByChannelGroupingChoice,
    CycleGroupingChoice, ImmobilizedLigandGroupingChoice,

    // From SampleInfo
    SolutionGroupingChoice, ConcentrationGroupingChoice, ContactTimeGroupingChoice, 
    DissociationTimeGroupingChoice, FlowRateGroupingChoice, MolecularWeightGroupingChoice,
    LigandGroupingChoice, ControlTypeGroupingChoice, AbaFlankingSolutionGroupingChoice, 
    AbaPreAnalyteContactTimeGroupingChoice, UserDefinedVariableGroupingChoice,

    //Mix SampleInfo
    MixSolutionGroupingChoice, MixFractionGroupingChoice,

    // From Dilution
    DilutionGroupingChoice
  }

  public enum InjectionGroupingType
  {
    VariableInjection, ResponseInjection
  }

  /// <summary>
  /// Individual is 0 and so the default scale mode.
  /// </summary>
  public enum ScaleModeDal
  {
    Individual, Same, Manual
  }

  /// <summary>
  /// Standard is 0 and so the default size.
  /// </summary>
  public enum ThumbnailSizeDal
  {
    Standard, Small, Detailed
  }
}
