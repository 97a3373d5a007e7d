/*
 * Lists curve filter sections, numbered implicitly from RunFilterSection 0 in declaration order.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter
{
  /// <summary>
  /// The general sections take 0 to 9, the sample information sections 10 to 19, the mix sections
  /// 20 and 21, and DilutionFilterSection 22; adding a member mid-list renumbers everything after
  /// it.
  /// </summary>
  public enum CurveFilterSectionType
  {
    // General
    RunFilterSection, ChannelFilterSection, CycleFilterSection, AnalysisStepPurposeFilterSection, 
    AnalysisStepNameFilterSection, CurveTypeFilterSection, FlowCellFilterSection, TemperatureFilterSection, 
    ImmobilizedLigandFilterSection, ControlTypeFilterSection,

    // From SampleInfo
    SolutionFilterSection, ConcentrationFilterSection, ContactTimeFilterSection, DissociationTimeFilterSection, 
    FlowRateFilterSection, MolecularWeightFilterSection, LigandFilterSection, AbaFlankingSolutionFilterSection,
    AbaPreAnalyteContactTimeFilterSection, UserDefinedVariableFilterSection, 

    //Mix
    MixSolutionFilterSection, MixFractionFilterSection,

    // From Dilution
    DilutionFilterSection
  }
}
