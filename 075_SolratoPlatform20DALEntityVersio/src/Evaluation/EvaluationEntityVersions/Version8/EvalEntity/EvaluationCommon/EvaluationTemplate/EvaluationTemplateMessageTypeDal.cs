/*
 * Message codes for evaluation templates. Apart from None, each member names a template setting
 * that could not be created, is not available or, for cycle subtraction, is not supported.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    public enum EvaluationTemplateMessageTypeDal
    {
        /// <summary>
        /// None is value 0, so a field of this type that was never set reads as no message. The
        /// other members take 1 to 26 in declaration order, so inserting a member renumbers every
        /// member after it.
        /// </summary>
        None,
        EvaluationItemNotCreated,
        XAdjustmentInjectionNotAvailable,
        YAdjustmentInjectionNotAvailable,
        XAdjustmentReportPointNotAvailable,
        YAdjustmentReportPointNotAvailable,
        ResponseInjectionNotAvailable,
        VariableInjectionNotAvailable,
        BlankSubtractionBlankNotAvailable,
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
        ReportPointOptionNotAvailable
    }
}
