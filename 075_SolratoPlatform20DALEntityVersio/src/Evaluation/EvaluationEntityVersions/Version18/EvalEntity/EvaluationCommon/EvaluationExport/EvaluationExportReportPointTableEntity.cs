/*
 * Report point table export item; only the base id and include flag apply.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportReportPointTableEntity : EvaluationExportBaseEntity
    {
    }
}
