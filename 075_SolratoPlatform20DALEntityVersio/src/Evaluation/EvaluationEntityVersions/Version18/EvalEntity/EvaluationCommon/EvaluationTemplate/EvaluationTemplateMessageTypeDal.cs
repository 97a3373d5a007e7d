/*
 * Message codes numbered implicitly from 0, with None first and therefore the default; all but
 * four members end in NotAvailable, naming an injection, report point, axis variable, option or
 * setting that could not be found.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    public enum EvaluationTemplateMessageTypeDal
    {
        /// <summary>
        /// Every number here comes from position alone, so inserting or removing a member shifts
        /// all stored values after that point.
        /// </summary>
        None,
        EvaluationItemNotCreated,
        XAdjustmentInjectionNotAvailable,
        YAdjustmentInjectionNotAvailable,
        XAdjustmentReportPointNotAvailable,
        YAdjustmentReportPointNotAvailable,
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
        ReportPointOptionNotAvailable,
        ExpectedRmaxNotAvailable,
        PredictionModelVersionNotAvailable,
        /// <summary>
        /// Last member, value 32 by position; inserting any member above it would change this
        /// number and every one in between.
        /// </summary>
        PredictionNotPerformedForAll
    }
}
