/*
 * Defines the common base for export items, which holds an item id and an include flag, and the
 * container that holds a list of these items. The container's KnownType list names the derived
 * item types the data-contract serializer may find in that list.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport
{
    public abstract class EvaluationExportBaseEntity
    {
        public Guid ItemId { get; set; }
        public bool IsIncluded { get; set; }
    }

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
        public System.Collections.Generic.List<EvaluationExportBaseEntity> ExportItems { get; set; }
    }
}
