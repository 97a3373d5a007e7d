/*
 * Legend placement: four sides numbered 0 to 3, and Hidden as 4.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings
{
    public enum LegendPlacementLocationEnumDal
    {
        Left,
        Right,
        Top,
        Bottom,
        Hidden
    }
}
