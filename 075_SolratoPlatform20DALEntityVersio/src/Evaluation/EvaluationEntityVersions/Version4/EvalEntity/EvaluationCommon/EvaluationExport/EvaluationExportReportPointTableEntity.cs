/*
 * Concrete export item for the report point table, carrying only the base Guid and inclusion flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportReportPointTableEntity : EvaluationExportBaseEntity
    {
        public EvaluationExportReportPointTableEntity()
        {
        }
    }
}
