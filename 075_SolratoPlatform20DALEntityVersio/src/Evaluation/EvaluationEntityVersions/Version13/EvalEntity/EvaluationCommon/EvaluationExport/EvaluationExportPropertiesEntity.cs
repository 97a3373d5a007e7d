/*
 * Properties export item with only the inherited item id and inclusion flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportPropertiesEntity : EvaluationExportBaseEntity
    {
    }
}
