using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods
{
    /// <summary>
    /// Types of errors that can occur in <see cref="EvaluationMethodItemViewModel"/>.
    /// Using enum instead of simply creating an error message because we may want to search for a specific error in the future and identify the source of error.
    /// </summary>
    public enum EvaluationTemplateMessageType
    {
        /// <summary>
        /// None is 0 and means there is no message; an enum is used so a specific error can be
        /// looked up by type.
        /// </summary>
        None,

        EvaluationItemNotCreated,

        // Curve adjustment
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

        // Sensorgram Chart
        LeftYAxisReportPointNotAvailable,
        LeftYAxisVariableNotAvailable,
        XAxisReportPointNotAvailable,
        XAxisVariableNotAvailable,
        RightYAxisReportPointNotAvailable,
        RightYAxisVariableNotAvailable,
        SolventCorrectionNotAvailable,

        // Curve Filter
        FilterNotAvailable,
        FilterOptionNotAvailable,

        // Curve Grouping
        GroupingNotAvailable,

        // Curve marker ribbon
        /// <summary>
        /// Option in color by dropdown not available
        /// </summary>
        ColorByOptionNotAvailable,
        /// <summary>
        /// Option in reportpointconfiguration not available
        /// </summary>
        ReportPointOptionNotAvailable,

        /// <summary>
        /// Raised for missing expected Rmax, an unavailable prediction model version, or a
        /// prediction that was not run for every curve.
        /// </summary>
        ExpectedRmaxNotAvailable,
        PredictionModelVersionNotAvailable,
        PredictionNotPerformedForAll,
        PredictionNotPerformedForAllBindingLevelScreen,
        PredictionNotPerformedForAllAffinityScreen,
        ExpectedRmaxControlsNotAvailable,
        ExpectedRmaxSamplesNotAvailable,
        ReportPointsMissing,
        NoActiveCurvesAvailable,
        PredictionModelEmpty,
        PredictionModelApplicationVersionNotSupported
    }
}
