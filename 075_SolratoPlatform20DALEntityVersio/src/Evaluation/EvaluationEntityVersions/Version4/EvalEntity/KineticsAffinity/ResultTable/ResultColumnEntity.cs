namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Base class for result columns.
    /// </summary>
    public abstract class ResultColumnEntity
    {
        // Removing this comment causes StyleCop to complain that this must have documentation.
        protected ResultColumnEntity() { }    
    }
}
