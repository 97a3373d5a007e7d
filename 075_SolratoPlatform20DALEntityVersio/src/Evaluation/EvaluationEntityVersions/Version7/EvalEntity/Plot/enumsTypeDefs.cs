/*
 * Seven plot setting enums: variable kinds, boundary modes and value types, curve grouping,
 * response type, combination order and axis source. None set explicit values, so each member's
 * number is its position, and reordering renumbers every member after it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot
{
    /// <summary>
    /// Enumeration of VariableType.
    /// </summary>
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

    /// <summary>
    /// None is 0, so an unset boundaries mode reads as None.
    /// </summary>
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

    /// <summary>
    /// Channel is 0 and therefore the default grouping.
    /// </summary>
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

    public enum CombinationOrderDal
    {
        RunCycleChannelCurve,

        RunChannelCycleCurve
    }

    public enum AxisSourceDal
    {
        ReportPoint,

        TableColumn,

        Combined
    }
}
