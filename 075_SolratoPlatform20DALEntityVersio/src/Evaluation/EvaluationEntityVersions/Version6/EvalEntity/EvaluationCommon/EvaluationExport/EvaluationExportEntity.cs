using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// ExportItems is typed as the abstract base, so each concrete item type must be listed as a
    /// known type or reading fails.
    /// </summary>
    [DataContract]
    // When a new item to export a list item type should be added the version checker tool
    // has to be incremented with one because it is not possible to know which known types are in use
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
