namespace Solrato.Platform20.Common.Help
{
    /// <summary>
    /// All possible help pages used in the application help system.
    /// </summary>
    public enum HelpPages
    {
        ControlStartMethodRun,
        ControlRunsSensorgrams,
        ControlRunsRunProperties,
        ControlRunsResults,
        ControlRunsOpenRun,
        ControlMethodsOpenMethod,
        ControlMethodsNewMethod,
        ControlMethodInProgress,
        ControlMethodBuilderPlateLayout,
        ControlMethodBuilderEnterVariables,
        ControlMethodBuilderDefinitions,
        ControlMethodBuilderCycleRunList,
        ControlInteractiveRunRunView,
        ControlInstrumentPreferences,
        ControlInstrumentControlStartupNoInstrument,
        ControlInstrumentControlMain,
        ControlImportVariableValues,
        ControlImmobilizationMethodPos,
        ControlImmobilizationMethodDef,
        ControlEpitopeBinningSetup,
        ControlActionHistory,
        GxPAuditTrail,
        GxPManageProceduresGeneral,
        GxPManageProceduresRevisionHistory,
        GxPNewProcedureId,
        GxPProcedureStartId,
        GxPReviseGxpProcedureId,
        GxPSignatures,
        GxPSignatureSettings,
        GxPUsers,
        GxPVersionHistory,
        EvaluationActionHistory,
        EvaluationAffinity,
        EvaluationConcentrationItem,
        EvaluationCreateMethod,
        EvaluationCurrentEvaluationProperties,
        EvaluationEditMarkers,
        EvaluationEpitopeBinning,
        EvaluationExport,
        EvaluationExportPdf,
        EvaluationKinetics,
        EvaluationKineticsAffinity,
        EvaluationNew,
        EvaluationNewEvaluation,
        EvaluationOpenEvaluation,
        EvaluationPlot,
        EvaluationPredictionModels,
        EvaluationProperties,
        EvaluationReportPoints,
        EvaluationReportTool,
        EvaluationRunProperties,
        EvaluationSensorgram,
        EvaluationSolventCorrection,
        EvaluationVariables,
        /// <summary>
        /// Index is the fallback entry page of the help.
        /// </summary>
        Index
    }
}
