namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Represents the <see cref="ResultColumnEntity"/> class.
    /// </summary>
    public abstract class ResultColumnEntity
    {
    }
}
