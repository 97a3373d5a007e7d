/*
 * Enumerates message codes, most of them naming an item, injection, adjustment, axis setting or
 * option that is not available; the values count up from 0 without gaps.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    public enum EvaluationTemplateMessageTypeDal
    {
        /// <summary>
        /// None is 0, the default for a field that holds no message.
        /// </summary>
        None,
        EvaluationItemNotCreated,
        XAdjustmentInjectionNotAvailable,
        YAdjustmentInjectionNotAvailable,
        XAdjustmentReportPointNotAvailable,
        YAdjustmentReportPointNotAvailable,

        /// <summary>
        /// Blank lines only group members visually: ResponseInjectionNotAvailable is still 6, one
        /// after YAdjustmentReportPointNotAvailable at 5.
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

        ReportPointOptionNotAvailable,

        /// <summary>
        /// ExpectedRmaxNotAvailable is 30, and NoPredictionExtraMessage is last at 33; adding a
        /// member at the end leaves all earlier numbers unchanged.
        /// </summary>
        ExpectedRmaxNotAvailable,
        PredictionModelVersionNotAvailable,
        PredictionNotPerformedForAll,
        NoPredictionExtraMessage,

    }
}
