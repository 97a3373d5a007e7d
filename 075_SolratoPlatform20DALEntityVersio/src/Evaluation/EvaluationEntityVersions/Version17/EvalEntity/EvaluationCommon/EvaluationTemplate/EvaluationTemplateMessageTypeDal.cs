/*
 * Thirty message kinds for evaluation templates, numbered 0 to 29, with None as 0 and the default.
 * Apart from None, all name something not available except EvaluationItemNotCreated, 1, and
 * CycleSubtractionCycleNotSupported, 12.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    public enum EvaluationTemplateMessageTypeDal
    {
        None,
        EvaluationItemNotCreated,
        XAdjustmentInjectionNotAvailable,
        YAdjustmentInjectionNotAvailable,
        XAdjustmentReportPointNotAvailable,
        YAdjustmentReportPointNotAvailable,
        /// <summary>
        /// The five injection messages, 6 to 10, match the InjectionGroupingType members by name,
        /// though Response and Variable swap places.
        /// </summary>
        ResponseInjectionNotAvailable,                          
        VariableInjectionNotAvailable,                           
        PrimaryAntibodyInjectionNotAvailable,
        SecondaryAntibodyInjectionNotAvailable,
        AntigenInjectionNotAvailable,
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
