/*
 * Chart legend position on one side, or Hidden; Left is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.ChartSettings
{
    public enum LegendPlacementLocationEnumDal
    {
        Left, Right, Top, Bottom, Hidden 
    }
}
