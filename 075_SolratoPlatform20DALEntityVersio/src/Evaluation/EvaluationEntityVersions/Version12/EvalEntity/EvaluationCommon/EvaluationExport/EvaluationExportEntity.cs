/*
 * Holds the list of items to export. The list is typed by the abstract base, so each entry may be
 * any of the export kinds named below.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;





namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// These KnownType entries let the data-contract serializer accept the listed subclasses inside
    /// ExportItems; an export kind left out of this list cannot be serialized there.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EvaluationExportAuditTrailEntity))]
    [KnownType(typeof(EvaluationExportPropertiesEntity))]
    [KnownType(typeof(EvaluationExportReportPointTableEntity))]
    [KnownType(typeof(EvaluationExportSolventCorrectionEntity))]
    [KnownType(typeof(EvaluationExportSensorgramEntity))]
    [KnownType(typeof(EvaluationExportPlotEntity))]
    [KnownType(typeof(EvaluationExportKineticsAffinityEntity))]
    [KnownType(typeof(EvaluationExportConcentrationEntity))]
    public class EvaluationExportEntity
    {
        [DataMember]
        public List<EvaluationExportBaseEntity> ExportItems { get; set; }
    }
}
