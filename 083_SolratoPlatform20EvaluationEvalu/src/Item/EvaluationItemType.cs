/*
 * Kinds of evaluation item, nineteen members valued 0 to 18 in declared order; Concentration is
 * the zero default, and inserting members shifts later values.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
    public enum EvaluationItemType
    {
        Concentration,
        Sensorgram,
        Plot,
        Affinity,
        Kinetic,
        KineticsAndAffinity,
        CreateMethod,
        VariableTable,
        Export,
        ReportTool,
        ReportToolPdf,
        Properties,
        ReportPoints,
        SolventCorrection,
        CurveMarkerDefinition,
        AuditTrail,
        EpitopeBinning,
        ExportXmlOrJson,
        PredictionModels
    }
}
