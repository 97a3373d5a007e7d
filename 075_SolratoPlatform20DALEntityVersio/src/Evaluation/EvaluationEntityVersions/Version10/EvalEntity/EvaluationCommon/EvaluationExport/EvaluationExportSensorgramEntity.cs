/*
 * Sensorgram export item that uses only the shared evaluation-item export options and adds
 * nothing.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportSensorgramEntity : EvaluationExportEvaluationItemBaseEntity
    {
    }
}
