/*
 * Export item with no settings beyond the base id and include flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportPropertiesEntity : EvaluationExportBaseEntity
    {
    }
}
