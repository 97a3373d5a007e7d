/*
 * Curve grouping modes for epitope binning; Default is also the zero value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningCurveGroupingModeDal
    {
        Default,
        AllCurves
    }
}
