/*
 * Names each kind of item an export can contain, such as properties, plots, sensorgrams or the
 * audit trail.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport
{
    public enum ExportItemType
    {
        Properties,
        ReportPoint,
        SolventCorrection,
        Plot,
        Sensorgram,
        KineticsAffinity,
        Kinetics,
        Affinity,
        Concentration,
        AuditTrail,
        EpitopeBinning
    }
}
