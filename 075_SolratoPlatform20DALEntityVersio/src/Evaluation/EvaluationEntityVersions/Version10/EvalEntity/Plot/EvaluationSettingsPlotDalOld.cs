/*
 * Plot settings enums: axis value source, boundary mode and value type, curve combination order,
 * curve grouping, response kind and the variable a plot uses.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot
{
    public enum AxisSourceDal
    {
        ReportPoint,
        TableColumn,
        Combined
    }

    public enum BoundariesModeDal
    {
        None,
        CutOffControlBased,
        CutOffBindingLevelScreen,
        CutOffManual,
        Ranking
    }

    /// <summary>
    /// Undefined is 0, so an unset value type is undefined rather than Response.
    /// </summary>
    public enum BoundaryValueTypeDal
    {
        Undefined,
        Response,
        StandardDeviation,
        BindingLevel,
        PercentWithoutBindingBehaviorMarkerAboveCutOff
    }

    /// <summary>
    /// Names spell out the nesting order of the combination, with flow cell able to take the place
    /// of channel. RunCycleChannelCurve is 0 and the default, and RunCycleFlowcellCurve is 3.
    /// </summary>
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

    public enum ResponseTypeDal
    {
        RelativeResponse,
        AbsoluteResponse,
        AdjustedResponse
    }

    public enum VariableTypeDal
    {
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
        Markers
    }
}
