/*
 * Export item for the report point table, using only the base id and include flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportReportPointTableEntity : EvaluationExportBaseEntity
    {
    }
}
