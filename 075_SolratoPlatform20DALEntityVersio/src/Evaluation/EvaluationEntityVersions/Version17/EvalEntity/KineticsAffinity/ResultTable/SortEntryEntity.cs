/*
 * Pairs a result column with a flag choosing descending order, false meaning ascending.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable
{
    public class SortEntryEntity
    {
        public ResultColumnEntity Column { get; set; }

        public bool Descending { get; set; }
    }
}
