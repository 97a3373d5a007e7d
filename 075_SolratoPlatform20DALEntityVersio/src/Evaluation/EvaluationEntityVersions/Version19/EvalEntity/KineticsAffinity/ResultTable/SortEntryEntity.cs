/*
 * One sort key: a result column and whether it sorts descending, with false meaning ascending.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable
{
    public class SortEntryEntity
    {
        public ResultColumnEntity Column { get; set; }
        public bool Descending { get; set; }
    }
}
