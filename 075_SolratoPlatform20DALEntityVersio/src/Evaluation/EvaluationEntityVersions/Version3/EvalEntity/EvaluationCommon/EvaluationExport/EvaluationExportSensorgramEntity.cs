/*
 * Takes every option from the item export base and adds none; its type alone identifies a
 * sensorgram export.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
{
#pragma warning disable 618, CS1591
	public class EvaluationExportSensorgramEntity : EvaluationExportEvaluationItemBaseEntity
	{
	}
#pragma warning restore 618, CS1591
}
