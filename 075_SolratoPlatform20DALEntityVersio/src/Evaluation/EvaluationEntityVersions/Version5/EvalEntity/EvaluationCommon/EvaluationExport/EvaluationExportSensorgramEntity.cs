/*
 * A sensorgram export item that uses only the shared evaluation export options and adds no fields
 * of its own.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportSensorgramEntity : EvaluationExportEvaluationItemBaseEntity
    {      
    }
}
