/*
 * Marks a curve as Ec50 and adds nothing to the inherited expression.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50CurveEntity : CurveAnalysisCurveEntity
    {
    }
}
