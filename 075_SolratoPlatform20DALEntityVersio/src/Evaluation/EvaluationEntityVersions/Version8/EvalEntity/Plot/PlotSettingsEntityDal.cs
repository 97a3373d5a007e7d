/*
 * Enums for plot settings: response type, axis source, boundary mode and value type, the order in
 * which run, cycle, channel or flow cell, and curve are combined, variable types, and curve
 * grouping.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot
{
    public enum ResponseTypeDal
    {
        RelativeResponse,
        AbsoluteResponse,
        AdjustedResponse
    }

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
        /// Undefined is 0, the value a field of this type holds until it is set.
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

    public enum VariableTypeDal
    {
        /// <summary>
        /// Values run from CurveId at 0 to Markers at 13. The trailing comma after Markers is
        /// allowed and adds no member.
        /// </summary>
        CurveId,
        RunNumber,
        CycleId,
        Ligand,
        AnalysisStepPurpose,
        InjectionType,
        ControlType,
        InjectMetadata,
        Channel,
        Type,
        Solution,
        Concentration,
        Excluded,
        Markers,
    }

    public enum PlotCurveGroupingModeDal
    {
        Channel,
        AllCurves,
        ChannelByChannel,
        Custom
    }
}
