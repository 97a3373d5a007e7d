namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Thirty-five curve grouping choices numbered 0 to 34; AllCurvesGroupingChoice is 0 and so the
    /// default. Shared names carry other numbers than in CurveFilterSectionType, for example
    /// CycleGroupingChoice is 9 here and CycleFilterSection is 2.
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
        /// <summary>
        /// ChannelByChannel, 8, has no counterpart in CurveFilterSectionType, and neither has
        /// AllCurvesGroupingChoice, 0.
        /// </summary>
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
        /// <summary>
        /// ControlTypeGroupingChoice is 18, placed after LigandGroupingChoice, whereas
        /// ControlTypeFilterSection is 9.
        /// </summary>
        ControlTypeGroupingChoice,
        AbaFlankingSolutionGroupingChoice,
        AbaPreAnalyteContactTimeGroupingChoice,
        UserDefinedVariableGroupingChoice,
        MixSolutionGroupingChoice,
        MixFractionGroupingChoice,
        DilutionGroupingChoice,
        SolutionAGroupingChoice,
        ConcentrationAGroupingChoice,
        MolecularWeightAGroupingChoice,
        ContactTimeAGroupingChoice,
        ControlTypeAGroupingChoice,
        ControlTypeBGroupingChoice,
        ContactTimeBGroupingChoice,
        SolutionBGroupingChoice,
        ConcentrationBGroupingChoice,
        MolecularWeightBGroupingChoice
    }
}
