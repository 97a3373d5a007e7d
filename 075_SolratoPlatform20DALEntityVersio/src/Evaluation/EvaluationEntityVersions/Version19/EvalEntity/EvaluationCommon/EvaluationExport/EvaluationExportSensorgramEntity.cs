/*
 * Sensorgram export item that uses only the shared evaluation item options.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportSensorgramEntity : EvaluationExportEvaluationItemBaseEntity
	{
    }
}
