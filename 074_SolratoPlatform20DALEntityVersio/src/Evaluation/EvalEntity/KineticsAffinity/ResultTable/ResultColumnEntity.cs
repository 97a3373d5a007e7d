/*
 * Abstract base for every result table column kind; its protected constructor means only
 * subclasses can be instantiated.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable
{
    public abstract class ResultColumnEntity
    {
        protected ResultColumnEntity()
        {
        }
    }
}
