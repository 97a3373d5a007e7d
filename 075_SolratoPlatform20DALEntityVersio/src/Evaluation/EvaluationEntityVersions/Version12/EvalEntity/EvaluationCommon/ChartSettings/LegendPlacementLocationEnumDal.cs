/*
 * Places the chart legend left, right, top or bottom, or hides it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ChartSettings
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
