namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    /// <summary>
    ///     Messages used for evaluation template compatibility info.
    /// </summary>
    public enum EvaluationTemplateMessageTypeDal
    {
        /// <summary>
        ///     No message.
        /// </summary>
        None,

        /// <summary>
        ///     Evaluation Item is not present.
        /// </summary>
        EvaluationItemNotCreated,

        /// <summary>
        ///     X-Adjustment Injection is not available in data.
        /// </summary>
        XAdjustmentInjectionNotAvailable,

        /// <summary>
        ///     Y-Adjustment Injection is not available in data.
        /// </summary>
        YAdjustmentInjectionNotAvailable,

        /// <summary>
        ///     X-Adjustment Report Point is not available in data.
        /// </summary>
        XAdjustmentReportPointNotAvailable,

        /// <summary>
        ///     Y-Adjustment Report Point is not available in data.
        /// </summary>
        YAdjustmentReportPointNotAvailable,

        /// <summary>
        ///     Response Injection is not available in data.
        /// </summary>
        ResponseInjectionNotAvailable,

        /// <summary>
        ///     Variable Injection is not available in data.
        /// </summary>
        VariableInjectionNotAvailable,

        /// <summary>
        ///     Primary Antibody Injection is not available in data.
        /// </summary>
        PrimaryAntibodyInjectionNotAvailable,

        /// <summary>
        ///     Secondary Antibody Injection is not available in data.
        /// </summary>
        SecondaryAntibodyInjectionNotAvailable,

        /// <summary>
        ///     Antigen Injection is not available in data.
        /// </summary>
        AntigenInjectionNotAvailable,

        /// <summary>
        ///     Blank Subtraction Blank is not available in data.
        /// </summary>
        BlankSubtractionBlankNotAvailable,

        /// <summary>
        ///     Cycle Subtraction Cycle is not supported.
        /// </summary>
        CycleSubtractionCycleNotSupported,

        /// <summary>
        ///     Table columns are not available in data.
        /// </summary>
        ColumnsNotAvailable,

        /// <summary>
        ///     Blank Subtraction Adjustment is not available in data.
        /// </summary>
        BlankSubtractionAdjustmentNotAvailable,

        /// <summary>
        ///     Molecular Weight Adjustment is not available in data.
        /// </summary>
        MolecularWeightAdjustmentNotAvailable,

        /// <summary>
        ///     Capture Adjustment is not available in data.
        /// </summary>
        CaptureAdjustmentNotAvailable,

        /// <summary>
        ///     Adjustment is not available for controls.
        /// </summary>
        AdjustmentForControlsNotAvailable,

        /// <summary>
        ///     Left Y-Axis Report Point is not available in data.
        /// </summary>
        LeftYAxisReportPointNotAvailable,

        /// <summary>
        ///     Left Y-Axis Variable is not available in data.
        /// </summary>
        LeftYAxisVariableNotAvailable,

        /// <summary>
        ///     X-Axis Report Point is not available in data.
        /// </summary>
        XAxisReportPointNotAvailable,

        /// <summary>
        ///     X-Axis Variable is not available in data.
        /// </summary>
        XAxisVariableNotAvailable,

        /// <summary>
        ///     Right Y-Axis Report Point is not available in data.
        /// </summary>
        RightYAxisReportPointNotAvailable,

        /// <summary>
        ///     Right Y-Axis Variable is not available in data.
        /// </summary>
        RightYAxisVariableNotAvailable,

        /// <summary>
        ///     Solvent Correction is not available in data.
        /// </summary>
        SolventCorrectionNotAvailable,

        /// <summary>
        ///     Filter is not available in data.
        /// </summary>
        FilterNotAvailable,

        /// <summary>
        ///     Filter Option is not available in data.
        /// </summary>
        FilterOptionNotAvailable,

        /// <summary>
        ///     Grouping is not available in data.
        /// </summary>
        GroupingNotAvailable,

        /// <summary>
        ///     ColorBy Option is not available in data.
        /// </summary>
        ColorByOptionNotAvailable,

        /// <summary>
        ///     Report Point Option is not available in data.
        /// </summary>
        ReportPointOptionNotAvailable,

        /// <summary>
        ///     Expected Rmax is not available in data.
        /// </summary>
        ExpectedRmaxNotAvailable,

        /// <summary>
        ///     Affinity Prediction Model Version is not available in data.
        /// </summary>
        PredictionModelVersionNotAvailable,

        /// <summary>
        /// Affinity Prediction has not been performed for all Curves.
        /// </summary>
        PredictionNotPerformedForAll
    }
}
