/*
 * Properties export item carrying only the base item id and inclusion flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportPropertiesEntity : EvaluationExportBaseEntity
    {
    }
}
