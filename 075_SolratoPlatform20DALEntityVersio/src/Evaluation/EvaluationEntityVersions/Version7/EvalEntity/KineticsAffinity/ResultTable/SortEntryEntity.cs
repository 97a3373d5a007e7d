/*
 * One sort key: a result table column and its direction.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.ResultTable
{
    #region Using Directives

    #endregion

    public class SortEntryEntity
    {
        public ResultColumnEntity Column { get; set; }

        public bool Descending { get; set; }
    }
}
