/*
 * An export item for properties. It adds no fields to the base.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportPropertiesEntity : EvaluationExportBaseEntity
    {
    }
}
