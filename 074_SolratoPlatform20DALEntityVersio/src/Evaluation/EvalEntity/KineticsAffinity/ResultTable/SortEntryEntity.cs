/*
 * One sort key for a result table: the column to sort by and whether the order is descending.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable
{
    public class SortEntryEntity
    {
        public ResultColumnEntity Column { get; set; }
        public bool Descending { get; set; }
    }
}
