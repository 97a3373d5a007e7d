/*
 * One sort entry of a result table: a column and a Descending flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable
{
    public class SortEntryEntity
    {
        public ResultColumnEntity Column { get; set; }
        public bool Descending { get; set; }
    }
}
