/*
 * Enums for plot settings: axis source, boundary mode and value type, the order in which run,
 * cycle, channel or flow cell, and curve are combined, and curve grouping.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot
{
    public enum AxisSourceDal
    {
        ReportPoint, TableColumn, Combined
    }

    public enum BoundariesModeDal
    {
        /// <summary>
        /// None is 0, so a boundaries mode that was never set means no boundaries.
        /// </summary>
        None,

        CutOffControlBased,

        CutOffBindingLevelScreen,

        CutOffManual,

        Ranking
    }

    public enum BoundaryValueTypeDal
    {
        /// <summary>
        /// Undefined is 0, the value a new field of this type starts with.
        /// </summary>
        Undefined,

        Response,

        StandardDeviation,

        BindingLevel,

        PercentWithoutBindingBehaviorMarkerAboveCutOff
    }

    public enum CombinationOrderDal
    {
        RunCycleChannelCurve,
        RunChannelCycleCurve,
        RunFlowcellCycleCurve,
        RunCycleFlowcellCurve
    }

    public enum PlotCurveGroupingModeDal
    {
        Channel,
        AllCurves,
        ChannelByChannel,
        Custom
    }
}
