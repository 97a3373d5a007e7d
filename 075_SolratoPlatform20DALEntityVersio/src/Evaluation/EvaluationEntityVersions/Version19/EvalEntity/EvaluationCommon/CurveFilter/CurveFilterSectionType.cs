namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// This enum defines the different sections of the curve filter. We are using this enum to identify the filter section
    /// which the currently selected curve filter generator belongs to
    /// </summary>
    /// <remarks>!! IMPORTANT !! 
    /// When you add a new section, you need to add a corresponding entry in curve grouping enum (CurveGroupingDataEnums) and in global grouping and filter settings DAL class. Take a look at the other entries and add your new entry accordingly
    /// </remarks>
    public enum CurveFilterSectionType
    {
        /// <summary>
        /// Values run by position from RunFilterSection = 0 to SolutionPolyEFilterSection = 60.
        /// Inserting an entry shifts every later stored section.
        /// </summary>
        RunFilterSection,
        ChannelFilterSection,
        CycleFilterSection,
        AnalysisStepPurposeFilterSection,
        AnalysisStepNameFilterSection,
        CurveTypeFilterSection,
        FlowCellFilterSection,
        TemperatureFilterSection,
        ImmobilizedLigandFilterSection,
        ControlTypeFilterSection,
        SolutionFilterSection,
        ConcentrationFilterSection,
        ContactTimeFilterSection,
        DissociationTimeFilterSection,
        FlowRateFilterSection,
        MolecularWeightFilterSection,
        LigandFilterSection,
        AbaFlankingSolutionFilterSection,
        AbaPreAnalyteContactTimeFilterSection,
        UserDefinedVariableFilterSection,
        MixSolutionFilterSection,
        MixFractionFilterSection,
        DilutionFilterSection,
        SolutionAFilterSection,
        ConcentrationAFilterSection,
        MolecularWeightAFilterSection,
        ContactTimeAFilterSection,
        ControlTypeAFilterSection,
        ControlTypeBFilterSection,
        ContactTimeBFilterSection,
        SolutionBFilterSection,
        ConcentrationBFilterSection,
        MolecularWeightBFilterSection,
        CurveNameFilterSection,
        CurveType2FilterSection,
        PausedResumedStoppedFilterSection,
        ConcentrationPolyAFilterSection,
        ConcentrationPolyBFilterSection,
        ConcentrationPolyCFilterSection,
        ConcentrationPolyDFilterSection,
        ConcentrationPolyEFilterSection,
        ContactTimePolyAFilterSection,
        ContactTimePolyBFilterSection,
        ContactTimePolyCFilterSection,
        ContactTimePolyDFilterSection,
        ContactTimePolyEFilterSection,
        ControlTypePolyAFilterSection,
        ControlTypePolyBFilterSection,
        ControlTypePolyCFilterSection,
        ControlTypePolyDFilterSection,
        ControlTypePolyEFilterSection,
        MolecularWeightPolyAFilterSection,
        MolecularWeightPolyBFilterSection,
        MolecularWeightPolyCFilterSection,
        MolecularWeightPolyDFilterSection,
        MolecularWeightPolyEFilterSection,
        SolutionPolyAFilterSection,
        SolutionPolyBFilterSection,
        SolutionPolyCFilterSection,
        SolutionPolyDFilterSection,
        SolutionPolyEFilterSection
    }
}
