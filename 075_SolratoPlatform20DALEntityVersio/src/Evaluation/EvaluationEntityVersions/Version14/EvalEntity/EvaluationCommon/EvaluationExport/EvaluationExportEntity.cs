/*
 * Holds the list of export items, written and read through DataContract serialization. The
 * KnownType attributes register the concrete item types, so the serializer can handle them inside
 * the base-typed ExportItems list. A concrete item type that is not registered cannot be
 * serialized through that list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport
{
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
        /// The list is declared with the abstract base type, so each element's concrete type must
        /// be among the known types above.
        /// </summary>
        [DataMember]
        public List<EvaluationExportBaseEntity> ExportItems { get; set; }
    }
}
