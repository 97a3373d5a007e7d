/*
 * Lists the curve filter sections, from RunFilterSection at 0 through
 * MolecularWeightBFilterSection at 32, with one value for each filter section.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter
{
    public enum CurveFilterSectionType
    {
        /// <summary>
        /// The values are implicit, so inserting a section anywhere before the end shifts the
        /// number of every later section.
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
        /// <summary>
        /// SolutionAFilterSection is 23, and the A and B sections run on to 32; the B sections
        /// begin with ControlTypeB and follow a different order from the A ones.
        /// </summary>
        SolutionAFilterSection,
        ConcentrationAFilterSection,
        MolecularWeightAFilterSection,
        ContactTimeAFilterSection,
        ControlTypeAFilterSection,
        ControlTypeBFilterSection,
        ContactTimeBFilterSection,
        SolutionBFilterSection,
        ConcentrationBFilterSection,
        MolecularWeightBFilterSection
    }
}
