/*
 * Names each tool the evaluation workspace can open, with separate entries for the PDF report tool
 * and the XML-or-JSON export.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels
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
        PredictionModels
    }
}
