/*
 * Adds no members; its type alone identifies this export item, and EvaluationExportEntity lists it
 * as a known type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
{
#pragma warning disable 618, CS1591
	public class EvaluationExportReportPointTableEntity : EvaluationExportBaseEntity
	{
	}
#pragma warning restore 618, CS1591
}
