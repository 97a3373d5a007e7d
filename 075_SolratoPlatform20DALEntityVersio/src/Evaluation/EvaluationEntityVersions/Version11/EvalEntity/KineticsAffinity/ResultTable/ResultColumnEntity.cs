/*
 * Empty abstract base for the result-table column kinds, so one list or property can hold any of
 * them.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable
{
    #region Using Directives

    using Parameters;

    #endregion

    public abstract class ResultColumnEntity
    {
        
    }
}
