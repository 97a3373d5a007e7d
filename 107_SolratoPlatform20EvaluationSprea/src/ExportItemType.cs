/*
 * Enumerates eleven kinds of export item, such as properties, report points, plots, sensorgrams
 * and audit trail.
 */
namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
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
