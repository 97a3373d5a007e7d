/*
 * Plot enums for boundary mode, boundary value kind and axis data source; None, Undefined and
 * ReportPoint are each 0, so each is its enum's default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
{
    public enum BoundariesModeDal
    {
        None,
        CutOffControlBased,
        CutOffBindingLevelScreen,
        CutOffManual,
        Ranking
    }

    public enum BoundaryValueTypeDal
    {
        Undefined,
        Response,
        StandardDeviation,
        BindingLevel,
        PercentWithoutBindingBehaviorMarkerAboveCutOff
    }

    public enum AxisSourceDal
    {
        ReportPoint,
        TableColumn,
        Combined
    }
}
