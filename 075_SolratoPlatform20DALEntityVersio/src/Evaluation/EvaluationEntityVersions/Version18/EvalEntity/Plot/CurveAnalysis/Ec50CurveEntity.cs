namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// This Entity stores the curve parameter to the corresponding ECxx value.
    /// </summary>
    /// <remarks>
    /// New added entity.
    /// </remarks>
    public class Ec50CurveEntity : CurveAnalysisCurveEntity
    {
    }
}
