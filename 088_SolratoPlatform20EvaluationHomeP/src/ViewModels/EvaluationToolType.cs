/*
 * Enumerates the evaluation tool kinds that IShowEvaluationToolCallback uses to show, create or
 * check a tool.
 */
namespace Solrato.Platform20.Evaluation.HomePresentation.ViewModels
{
    public enum EvaluationToolType
    {
        Variables,
        ReportPointDefinitions,
        SolventCorrection,
        EvaluationMethod,
        EvaluationExport,
        ReportTool,
        ReportToolPdf,
        EvaluationProperties,
        CurveMarkerDefinitions,
        ShowAuditTrail,
        EvaluationExportXmlOrJson,
        PredictionModels,
    }
}
