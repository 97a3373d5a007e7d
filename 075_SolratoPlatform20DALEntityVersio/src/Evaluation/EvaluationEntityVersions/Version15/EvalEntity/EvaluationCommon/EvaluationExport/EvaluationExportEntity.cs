/*
 * Serializable list of export items, declared by their abstract base type. The KnownType list
 * names the concrete item types the data contract serializer accepts in ExportItems. An item type
 * missing from that list makes serializing or deserializing a list that contains it fail.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport
{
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
        /// No constructor fills this list, so it stays null until it is assigned or deserialized.
        /// </summary>
        [DataMember]
        public List<EvaluationExportBaseEntity> ExportItems { get; set; }
    }
}
