namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationTemplate
{
  /// <summary>
  /// Available message types for evaluation template warnings
  /// </summary>
  public enum EvaluationTemplateMessageTypeDal
  {
    /// <summary>
    /// No message should be shown
    /// </summary>
    None,

    /// <summary>
    /// The Evaluation Item that the EvalTemplateItem refers to is missing
    /// </summary>
    EvaluationItemNotCreated,

    /// <summary>
    /// The required injection is missing for X adjustment
    /// </summary>
    XAdjustmentInjectionNotAvailable,

    /// <summary>
    /// The required injection is missing for Y adjustment
    /// </summary>
    YAdjustmentInjectionNotAvailable,

    /// <summary>
    /// The required report point is missing for X adjustment
    /// </summary>
    XAdjustmentReportPointNotAvailable,

    /// <summary>
    /// The required report point is missing for Y adjustment
    /// </summary>
    YAdjustmentReportPointNotAvailable,

    /// <summary>
    /// The required injection is missing for Response column
    /// </summary>
    ResponseInjectionNotAvailable,

    /// <summary>
    /// The required injection is missing for Variable column
    /// </summary>
    VariableInjectionNotAvailable,

    /// <summary>
    /// The required injection is missing for Primary Antibody column
    /// </summary>
    PrimaryAntibodyInjectionNotAvailable,
    /// <summary>
    /// The required injection is missing for the Secondary Antibody column.
    /// </summary>
    SecondaryAntibodyInjectionNotAvailable,
    /// <summary>
    /// The required injection is missing for the Antigen column. Message members are stored by
    /// position, so new messages go at the end.
    /// </summary>
    AntigenInjectionNotAvailable,

    /// <summary>
    /// The required blank definition is missing for Blank Subtraction adjustment
    /// </summary>
    BlankSubtractionBlankNotAvailable,

    /// <summary>
    /// Cycle Subtraction isn't supported for EAs of type Ea
    /// </summary>
    CycleSubtractionCycleNotSupported,

    /// <summary>
    /// Some columns in the EA didn't exist any longer
    /// </summary>
    ColumnsNotAvailable,

    /// <summary>
    /// Blank Subtraction Blank option selected but not available
    /// </summary>
    BlankSubtractionAdjustmentNotAvailable,

    /// <summary>
    /// Molecular Weight adjustment option selected but not available
    /// </summary>
    MolecularWeightAdjustmentNotAvailable,

    /// <summary>
    /// Capture Injection option selected but not available
    /// </summary>
    CaptureAdjustmentNotAvailable,

    /// <summary>
    /// Adjustment Injections or report points for controls are set, but there is no smallest molecule available in the sensorgram.
    /// </summary>
    AdjustmentForControlsNotAvailable,

    /// <summary>
    /// The required report point is missing for left Y axis
    /// </summary>
    LeftYAxisReportPointNotAvailable,

    /// <summary>
    /// There are no Variables available for the left Y axis
    /// </summary>
    LeftYAxisVariableNotAvailable,

    /// <summary>
    /// The required report point is missing for X axis
    /// </summary>
    XAxisReportPointNotAvailable,

    /// <summary>
    /// There are no Variables available for the X axis
    /// </summary>
    XAxisVariableNotAvailable,

    /// <summary>
    /// The required report point is missing for right Y axis
    /// </summary>
    RightYAxisReportPointNotAvailable,

    /// <summary>
    /// There are no Variables available for the right Y axis
    /// </summary>
    RightYAxisVariableNotAvailable,

    /// <summary>
    /// No solvent correction available in the sensorgram.
    /// </summary>
    SolventCorrectionNotAvailable,

    /// <summary>
    /// No filter available from the template. The filter was removed.
    /// </summary>
    FilterNotAvailable,

    /// <summary>
    /// The filter does not contain any filter options available from the template. The filter was removed.
    /// </summary>
    FilterOptionNotAvailable,

    /// <summary>
    /// One or more grouping do not have grouping choices available from the template. The grouping were removed.
    /// </summary>
    GroupingNotAvailable,

    /// <summary>
    /// No color by available from the template. Default Color by setting used.
    /// </summary>
    ColorByOptionNotAvailable,

    /// <summary>
    /// No report point option available from the template. Default report point option used.
    /// </summary>
    ReportPointOptionNotAvailable
  }
}
