/*
 * Groups the enumerations for plot settings: where an axis takes its values, how boundaries are
 * set and valued, and the order in which runs, cycles, channels and curves combine. It also covers
 * how curves are grouped, which response is plotted and which variable a column shows.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot
{
    public enum AxisSourceDal
    {
        ReportPoint = 0,
        TableColumn = 1,
        Combined = 2,
    }

    /// <summary>
    /// None is 0, so an unset mode means no boundaries. BoundaryColumnTypeDal instead puts None at
    /// 8.
    /// </summary>
    public enum BoundariesModeDal
    {
        None = 0,
        CutOffControlBased = 1,
        CutOffBindingLevelScreen = 2,
        CutOffManual = 3,
        Ranking = 4,
    }

    public enum BoundaryValueTypeDal
    {
        Undefined = 0,
        Response = 1,
        StandardDeviation = 2,
        BindingLevel = 3,
        PercentWithoutBindingBehaviorMarkerAboveCutOff = 4,
    }

    public enum CombinationOrderDal
    {
        RunCycleChannelCurve = 0,
        RunChannelCycleCurve = 1,
    }

    public enum PlotCurveGroupingModeDal
    {
        Channel = 0,
        AllCurves = 1,
        ChannelByChannel = 2,
        Custom = 3,
    }

    public enum ResponseTypeDal
    {
        RelativeResponse = 0,
        AbsoluteResponse = 1,
        AdjustedResponse = 2,
    }

    /// <summary>
    /// Numbered 0 to 13 without gaps. Concentration is 11 here but 1 in InjectVariableTypeDal, so
    /// integers do not carry over between the two by cast.
    /// </summary>
    public enum VariableTypeDal
    {
        CurveId = 0,
        RunNumber = 1,
        CycleId = 2,
        Ligand = 3,
        AnalysisStepPurpose = 4,
        InjectionType = 5,
        ControlType = 6,
        InjectMetadata = 7,
        Channel = 8,
        Type = 9,
        Solution = 10,
        Concentration = 11,
        Excluded = 12,
        Markers = 13,
    }
}
