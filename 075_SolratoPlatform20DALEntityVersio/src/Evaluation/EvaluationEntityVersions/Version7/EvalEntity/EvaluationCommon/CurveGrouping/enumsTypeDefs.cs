namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Identifies all grouping options.
    /// </summary>
    public enum GroupingChoiceType
    {
        AllCurvesGroupingChoice,

        RunGroupingChoice,

        AnalysisStepPurposeGroupingChoice,

        AnalysisStepNameGroupingChoice,

        TemperatureGroupingChoice,

        CurveTypeGroupingChoice,

        FlowCellGroupingChoice,

        ChannelGroupingChoice,

        ChannelByChannelGroupingChoice,

        CycleGroupingChoice,

        ImmobilizedLigandGroupingChoice,

        SolutionGroupingChoice,

        ConcentrationGroupingChoice,

        ContactTimeGroupingChoice,

        DissociationTimeGroupingChoice,

        FlowRateGroupingChoice,

        MolecularWeightGroupingChoice,

        LigandGroupingChoice,

        ControlTypeGroupingChoice,

        AbaFlankingSolutionGroupingChoice,

        AbaPreAnalyteContactTimeGroupingChoice,

        /// <summary>
        /// User defined variable group
        /// </summary>
        UserDefinedVariableGroupingChoice,
    }

    /// <summary>
    /// Identifies ways of scaling of a series of graphs
    /// </summary>
    public enum ScaleModeDal
    {
        /// <summary>
        /// Used when graphs within the series is scaled individually.
        /// </summary>
        Individual,

        /// <summary>
        /// Used when graphs within the series are scaled in the same manner.
        /// </summary>
        Same,

        /// <summary>
        /// Used when graphs within the series are scaled manually.
        /// </summary>
        Manual
    }

    /// <summary>
    /// Identifies the type of injection
    /// </summary>
    public enum InjectionGroupingType
    {
        /// <summary>
        /// VariableInjection is 0 and so is the default injection kind.
        /// </summary>
        VariableInjection,

        ResponseInjection
    }

    /// <summary>
    /// Standard, not Small, is 0 and so is the default size.
    /// </summary>
    public enum ThumbnailSizeDal
    {
        Standard,

        Small,

        Detailed
    }
}
