/*
 * One sort key of a result table: a column and whether it sorts descending.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.ResultTable
{
	public class SortEntryEntity
	{
		public ResultColumnEntity Column { get; set; }
		public bool Descending { get; set; }
	}
}
