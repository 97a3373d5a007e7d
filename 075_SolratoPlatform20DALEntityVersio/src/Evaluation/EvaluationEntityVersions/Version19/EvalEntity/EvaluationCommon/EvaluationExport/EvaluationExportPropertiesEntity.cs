/*
 * Properties export item that has only the base id and inclusion flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport
{
	public class EvaluationExportPropertiesEntity : EvaluationExportBaseEntity
	{
	}
}
