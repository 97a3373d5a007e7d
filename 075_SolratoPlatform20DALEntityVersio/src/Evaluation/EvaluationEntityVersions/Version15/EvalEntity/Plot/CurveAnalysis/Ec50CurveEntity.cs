/*
 * EC50 curve type that adds nothing to its curve analysis base.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
{ 
    public class Ec50CurveEntity : CurveAnalysisCurveEntity
    {
    }
}
