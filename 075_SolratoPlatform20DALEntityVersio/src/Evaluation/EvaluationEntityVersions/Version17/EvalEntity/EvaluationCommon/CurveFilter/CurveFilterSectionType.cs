/*
 * Thirty-three curve filter sections numbered 0 to 32 in declaration order, with RunFilterSection
 * as 0 and thus the default. Many names match GroupingChoiceType members, but the numbers differ:
 * SolutionFilterSection is 10 while SolutionGroupingChoice is 11, so any mapping between the two
 * must go by name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter
{
    public enum CurveFilterSectionType
    {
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
        /// <summary>
        /// The B sections, 28 to 32, come in a different order from the A sections above them,
        /// starting with control type.
        /// </summary>
        ControlTypeBFilterSection,
        ContactTimeBFilterSection,
        SolutionBFilterSection,
        ConcentrationBFilterSection,
        MolecularWeightBFilterSection
    }
}
