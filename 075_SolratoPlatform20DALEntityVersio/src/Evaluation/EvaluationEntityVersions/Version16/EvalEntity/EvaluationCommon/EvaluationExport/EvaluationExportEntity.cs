namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// This is the main entity on which export parameters can be set for an evaluation item.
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
        /// Gets or sets the list of evaluation export item entities
        /// </summary>
        [DataMember]
        public List<EvaluationExportBaseEntity> ExportItems { get; set; }
    }
}
