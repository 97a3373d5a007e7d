/*
 * Twenty curve filter section kinds, valued 0 to 19 in declaration order with no explicit numbers.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter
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
        /// <summary>
        /// UserDefinedVariableFilterSection is last at 19; inserting a member before it, or
        /// reordering any, changes the number behind each later member.
        /// </summary>
        UserDefinedVariableFilterSection,
    }
}
