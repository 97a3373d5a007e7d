/*
 * Legend placements coded 0 to 4; Hidden, at 4, is the only choice that is not a side.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.ChartSettings
{
    public enum LegendPlacementLocationEnumDal
    {
        Left = 0,
        Right = 1,
        Top = 2,
        Bottom = 3,
        Hidden = 4
    }
}
