/*
 * Codes for evaluation-template messages. Most members name a template setting that is not
 * available, such as an adjustment, axis, filter, grouping or colour option. None at 0 stands for
 * no message.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    public enum EvaluationTemplateMessageTypeDal
    {
        None = 0,
        EvaluationItemNotCreated = 1,
        /// <summary>
        /// The axis messages come in pairs. X and Y adjustment injection are 2 and 3, and X and Y
        /// report point are 4 and 5. Each axis then has a report-point message followed by a
        /// variable message, from 15 to 20.
        /// </summary>
        XAdjustmentInjectionNotAvailable = 2,
        YAdjustmentInjectionNotAvailable = 3,
        XAdjustmentReportPointNotAvailable = 4,
        YAdjustmentReportPointNotAvailable = 5,
        ResponseInjectionNotAvailable = 6,
        VariableInjectionNotAvailable = 7,
        BlankSubtractionBlankNotAvailable = 8,
        CycleSubtractionCycleNotSupported = 9,
        ColumnsNotAvailable = 10,
        BlankSubtractionAdjustmentNotAvailable = 11,
        MolecularWeightAdjustmentNotAvailable = 12,
        CaptureAdjustmentNotAvailable = 13,
        AdjustmentForControlsNotAvailable = 14,
        LeftYAxisReportPointNotAvailable = 15,
        LeftYAxisVariableNotAvailable = 16,
        XAxisReportPointNotAvailable = 17,
        XAxisVariableNotAvailable = 18,
        RightYAxisReportPointNotAvailable = 19,
        RightYAxisVariableNotAvailable = 20,
        SolventCorrectionNotAvailable = 21,
        FilterNotAvailable = 22,
        FilterOptionNotAvailable = 23,
        GroupingNotAvailable = 24,
        ColorByOptionNotAvailable = 25,
        ReportPointOptionNotAvailable = 26,
    }
}
