/*
 * Names the kinds of method item in fifteen members with implicit values 0 to 14 in declared
 * order, so inserting or reordering members changes their numbers.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods
{
    public enum MethodItemType
    {
        ReportPoint,
        SolventCorrection,
        Plot,
        Sensorgram,
        KineticsAffinity,
        Kinetics,
        Affinity,
        Concentration,
        Properties,
        VariableEditor,
        Marker,
        ExportToSpreadsheet,
        ExportToPresentation,
        ExportToPdf,
        EpitopeBinning
    }
}
