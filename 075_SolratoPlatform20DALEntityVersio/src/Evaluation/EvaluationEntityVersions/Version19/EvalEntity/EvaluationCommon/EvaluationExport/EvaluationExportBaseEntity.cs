/*
 * Abstract root of all export items, carrying an item id and an inclusion flag. The KnownType
 * attributes list its concrete and abstract subclasses, so a data contract serializer can read and
 * write them through a base-typed reference such as the ExportItems list.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport
{
	[KnownType(typeof(EvaluationExportAuditTrailEntity))]
    [KnownType(typeof(EvaluationExportEvaluationItemBaseEntity))]
    [KnownType(typeof(EvaluationExportPropertiesEntity))]
    [KnownType(typeof(EvaluationExportReportPointTableEntity))]
    [KnownType(typeof(EvaluationExportSolventCorrectionEntity))]
    [KnownType(typeof(EvaluationExportConcentrationEntity))]
    [KnownType(typeof(EvaluationExportEpitopeBinningEntity))]
    [KnownType(typeof(EvaluationExportKineticsAffinityEntity))]
    [KnownType(typeof(EvaluationExportPlotEntity))]
    [KnownType(typeof(EvaluationExportSensorgramEntity))]
    public abstract class EvaluationExportBaseEntity
    {

        public Guid ItemId { get; set; }
        public bool IsIncluded { get; set; }
    }
}
