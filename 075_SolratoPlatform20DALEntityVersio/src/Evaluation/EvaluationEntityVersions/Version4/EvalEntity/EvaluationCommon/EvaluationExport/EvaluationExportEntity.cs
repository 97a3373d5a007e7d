/*
 * Data contract for an export: an ordered list of items typed by the abstract base.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// The six KnownType entries are the concrete item types the serializer can read or write
    /// inside ExportItems.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EvaluationExportPropertiesEntity))]
    [KnownType(typeof(EvaluationExportReportPointTableEntity))]
    [KnownType(typeof(EvaluationExportSolventCorrectionEntity))]
    [KnownType(typeof(EvaluationExportSensorgramEntity))]
    [KnownType(typeof(EvaluationExportPlotEntity))]
    [KnownType(typeof(EvaluationExportKineticsAffinityEntity))]
    public class EvaluationExportEntity
    {
        [DataMember]
        public List<EvaluationExportBaseEntity> ExportItems { get; set; }
    }
}
