/*
 * Lists evaluation template message types; None is 0 and so the default, and most other members
 * name a setting that was not available.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationTemplate
{
  public enum EvaluationTemplateMessageTypeDal
  {
    None,
    EvaluationItemNotCreated,
    XAdjustmentInjectionNotAvailable,
    YAdjustmentInjectionNotAvailable,
    XAdjustmentReportPointNotAvailable,
    YAdjustmentReportPointNotAvailable,
    ResponseInjectionNotAvailable,
    VariableInjectionNotAvailable,
    BlankSubtractionBlankNotAvailable,
    /// <summary>
    /// Together with EvaluationItemNotCreated at 1, CycleSubtractionCycleNotSupported at 9 is one
    /// of two members not phrased as NotAvailable.
    /// </summary>
    CycleSubtractionCycleNotSupported,
    ColumnsNotAvailable,
    BlankSubtractionAdjustmentNotAvailable,
    MolecularWeightAdjustmentNotAvailable,
    CaptureAdjustmentNotAvailable,
    AdjustmentForControlsNotAvailable,
    LeftYAxisReportPointNotAvailable,
    LeftYAxisVariableNotAvailable,
    XAxisReportPointNotAvailable,
    XAxisVariableNotAvailable, 
    RightYAxisReportPointNotAvailable, 
    RightYAxisVariableNotAvailable, 
    SolventCorrectionNotAvailable,
    FilterNotAvailable,
    FilterOptionNotAvailable,
    GroupingNotAvailable,
    ColorByOptionNotAvailable,
    /// <summary>
    /// The last member is 26, so the enum spans 27 values.
    /// </summary>
    ReportPointOptionNotAvailable
  }
}
