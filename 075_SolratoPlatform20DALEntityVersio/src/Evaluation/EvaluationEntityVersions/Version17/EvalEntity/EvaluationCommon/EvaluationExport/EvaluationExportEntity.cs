/*
 * Holds the export items as a list typed by their abstract base. The list is null until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport {
    /// <summary>
    /// All nine concrete export types are declared known so the serializer can round-trip the
    /// polymorphic ExportItems list. The first four derive directly from the base, and the other
    /// five derive from the evaluation item base.
    /// </summary>
    [DataContract]
    [KnownType(typeof (EvaluationExportAuditTrailEntity))]
    [KnownType(typeof(EvaluationExportPropertiesEntity))]
    [KnownType(typeof(EvaluationExportReportPointTableEntity))]
    [KnownType(typeof(EvaluationExportSolventCorrectionEntity))]

    [KnownType(typeof(EvaluationExportConcentrationEntity))]
    [KnownType(typeof(EvaluationExportEpitopeBinningEntity))]
    [KnownType(typeof(EvaluationExportKineticsAffinityEntity))]
    [KnownType(typeof(EvaluationExportPlotEntity))]
    [KnownType(typeof(EvaluationExportSensorgramEntity))]
    public class EvaluationExportEntity {
        [DataMember]
        public List<EvaluationExportBaseEntity> ExportItems { get; set; }
    }
}
