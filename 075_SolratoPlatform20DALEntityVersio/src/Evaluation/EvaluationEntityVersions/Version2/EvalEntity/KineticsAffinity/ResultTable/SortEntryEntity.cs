/*
 * One sort key for a result table: a column and its sort direction.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable
{
    public class SortEntryEntity
    {
        public ResultColumnEntity Column { get; set; }

        public bool Descending { get; set; }
    }
}
