/*
 * Evaluation template message kinds: None at 0, then 26 members naming an item not created, or
 * something not available or not supported.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    public enum EvaluationTemplateMessageTypeDal
    {
        None,

        EvaluationItemNotCreated,

        /// <summary>
        /// Values 2 to 5 cover X and Y adjustment by injection or by report point.
        /// </summary>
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

        /// <summary>
        /// Values 15 to 20 cover the left Y, X and right Y axes, each by report point and then by
        /// variable.
        /// </summary>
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
