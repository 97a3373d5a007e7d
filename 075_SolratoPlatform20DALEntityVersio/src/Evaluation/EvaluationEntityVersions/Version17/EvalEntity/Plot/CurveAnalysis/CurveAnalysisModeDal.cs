namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis
{
    public enum CurveAnalysisModeDal
    {
        None,   //first value should be None so that something else being None gives a sign this is None
        Pla,
        Ec50
    }
}
