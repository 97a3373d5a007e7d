/*
 * Holds the export items typed by their abstract base. The KnownType entries name the six concrete
 * item types the data contract serializer may find in that list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.EvaluationExport
{
    [DataContract]
    [KnownType(typeof(EvaluationExportPropertiesEntity))]
    [KnownType(typeof(EvaluationExportReportPointTableEntity))]
    [KnownType(typeof(EvaluationExportSolventCorrectionEntity))]
    [KnownType(typeof(EvaluationExportSensorgramEntity))]
    [KnownType(typeof(EvaluationExportPlotEntity))]
    [KnownType(typeof(EvaluationExportKineticsAffinityEntity))]
    public class EvaluationExportEntity
    {
        /// <summary>
        /// Nothing here creates this list, so it is null until assigned.
        /// </summary>
        [DataMember]
        public List<EvaluationExportBaseEntity> ExportItems { get; set; }
    }
}
