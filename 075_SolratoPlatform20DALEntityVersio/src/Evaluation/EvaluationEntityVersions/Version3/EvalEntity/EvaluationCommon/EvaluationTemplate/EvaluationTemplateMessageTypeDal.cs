/*
 * Evaluation template message kinds, with None at 0 and twenty-six specific kinds after it, valued
 * 1 to 26 in declaration order.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationTemplate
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
        /// CycleSubtractionCycleNotSupported, at 9, is the only member ending in NotSupported
        /// rather than NotAvailable or NotCreated.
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
        /// ReportPointOptionNotAvailable is last at 26; adding new kinds after it keeps every
        /// existing value's number.
        /// </summary>
        ReportPointOptionNotAvailable,
    }
}
