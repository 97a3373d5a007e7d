/*
 * Data contract holding the export items in a list typed as the abstract base. The DataContract
 * serializer needs a KnownType entry for every concrete subtype placed in the list. A new export
 * item type must be added here too, or serializing it fails.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.EvaluationExport
{
    [DataContract]
    [KnownType(typeof (EvaluationExportAuditTrailEntity))]
    [KnownType(typeof (EvaluationExportEpitopeBinningEntity))]
    [KnownType(typeof (EvaluationExportKineticsAffinityEntity))]
    [KnownType(typeof (EvaluationExportPropertiesEntity))]
    [KnownType(typeof (EvaluationExportReportPointTableEntity))]
    [KnownType(typeof (EvaluationExportSensorgramEntity))]
    [KnownType(typeof (EvaluationExportSolventCorrectionEntity))]
    [KnownType(typeof (EvaluationExportConcentrationEntity))]
    [KnownType(typeof (EvaluationExportPlotEntity))]
    public class EvaluationExportEntity
    {
        [DataMember]
        public List<EvaluationExportBaseEntity> ExportItems { get; set; }
    }
}
