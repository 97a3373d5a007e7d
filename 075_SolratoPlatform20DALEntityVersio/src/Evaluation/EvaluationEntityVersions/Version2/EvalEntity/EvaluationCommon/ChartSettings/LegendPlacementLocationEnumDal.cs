/*
 * Five legend placements; Hidden is 4, and an unset value reads as Left.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ChartSettings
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
