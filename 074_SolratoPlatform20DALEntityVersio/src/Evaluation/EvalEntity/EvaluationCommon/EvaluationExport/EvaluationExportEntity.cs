/*
 * Holds the list of export items to produce. Each item can be any of the listed concrete export
 * types.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// ExportItems is typed by the abstract base, so each concrete item type must appear here to
    /// round-trip through DataContractSerializer.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EvaluationExportAuditTrailEntity))]
    [KnownType(typeof(EvaluationExportPropertiesEntity))]
    [KnownType(typeof(EvaluationExportReportPointTableEntity))]
    [KnownType(typeof(EvaluationExportSolventCorrectionEntity))]
    [KnownType(typeof(EvaluationExportConcentrationEntity))]
    [KnownType(typeof(EvaluationExportEpitopeBinningEntity))]
    [KnownType(typeof(EvaluationExportKineticsAffinityEntity))]
    [KnownType(typeof(EvaluationExportPlotEntity))]
    [KnownType(typeof(EvaluationExportSensorgramEntity))]
    public class EvaluationExportEntity
    {
        /// <summary>
        /// Null until assigned, since no constructor creates the list.
        /// </summary>
        [DataMember]
        public List<EvaluationExportBaseEntity> ExportItems { get; set; }
    }
}
