/*
 * Report point table export item with only the base Guid and included flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportReportPointTableEntity : EvaluationExportBaseEntity
    {
    }
}
