/*
 * Kinds of evaluation template message, most of them naming a setting whose injection, report
 * point, variable, filter or option is not available. None is 0 and the default. The 27 members
 * are numbered 0 to 26 in declaration order, so inserting one earlier shifts the number of every
 * later kind.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.EvaluationTemplate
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
