
/*
 * Holds plot dashboard settings: where axis values come from, boundary modes and value types, the
 * order curves are combined in, curve grouping, response and variable types, and the string keys
 * of four dashboard elements.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot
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
    /// Undefined, as 0, is what an unset boundary value type holds.
    /// </summary>
    public enum BoundaryValueTypeDal
    {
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

    /// <summary>
    /// Starts with Channel like SensorgramCurveGroupingModeDal, but has AllCurves at 1 where that
    /// enum has Cycle, so values do not carry across by number.
    /// </summary>
    public enum PlotCurveGroupingModeDal
    {
        Channel,
        AllCurves,
        ChannelByChannel,
        Custom
    }

    public static class PlotDashboardElementIdentifiers
    {
        public const string ThumbnailsDashboardElementId = "PlotThumbnails";

        public const string PlotChartDashboardElementId = "PlotPlotChart";

        public const string SensorgramChartDashboardElementId = "PlotSensorgramChart";

        public const string TableDashboardElementId = "PlotTable";
    }

    public enum ResponseTypeDal
    {
        RelativeResponse,
        AbsoluteResponse,
        AdjustedResponse,
        Slope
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
