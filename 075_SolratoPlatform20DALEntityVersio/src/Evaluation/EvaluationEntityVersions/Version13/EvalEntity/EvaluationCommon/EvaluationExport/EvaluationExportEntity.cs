/*
 * Holds the list of export items that DataContractSerializer writes and reads as one contract.
 * ExportItems is typed as the abstract base, so each KnownType attribute registers a concrete
 * subclass the serializer may meet in the list. A subclass left out of these attributes can't be
 * serialized or deserialized here.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport
{
using System.Runtime.Serialization;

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
        /// <summary>
        /// Elements are declared as the base type; the serializer records each element's concrete
        /// type so it reads back as the same subclass.
        /// </summary>
        [DataMember]
        public List<EvaluationExportBaseEntity> ExportItems { get; set; }
    }
}
