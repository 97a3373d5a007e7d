/*
 * Report point table export item; it adds nothing to its base class.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportReportPointTableEntity : EvaluationExportBaseEntity
    {
    }
}
