/*
 * Enums for plot settings: where axis values come from, how boundaries are set and measured, the
 * order in which curves are combined, curve grouping, response kind and the variable a plot uses.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot
{
    public enum AxisSourceDal
    {
        ReportPoint,
        TableColumn,
        Combined
    }

    /// <summary>
    /// None is 0, so an unset BoundariesModeDal means no boundary mode, and Ranking is 4.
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
    /// Each name spells out the nesting order of the combination, from run down to curve.
    /// RunCycleChannelCurve is 0 and so the default.
    /// </summary>
    public enum CombinationOrderDal
    {
        RunCycleChannelCurve,
        RunChannelCycleCurve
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
