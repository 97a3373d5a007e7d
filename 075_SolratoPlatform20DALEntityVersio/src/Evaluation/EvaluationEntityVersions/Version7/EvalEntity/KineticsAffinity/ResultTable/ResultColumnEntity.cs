/*
 * Empty abstract base of all result table column kinds.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.ResultTable
{
    #region Using Directives

    #endregion

    public abstract class ResultColumnEntity
    {
    }
}
