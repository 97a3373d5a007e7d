/*
 * Sensorgram export item with no fields of its own beyond the shared image and group options.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportSensorgramEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public EvaluationExportSensorgramEntity()
        {
        }
    }
}
