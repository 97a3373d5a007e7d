/*
 * Numbers the curve filter sections 0 to 19, one per curve property, from run through user-defined
 * variables.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Same-stem grouping choices use other numbers: ChannelFilterSection is 1 but
    /// ChannelGroupingChoice is 7, and grouping adds AllCurves and ChannelByChannel. An integer
    /// cast between the two picks a different property.
    /// </summary>
    public enum CurveFilterSectionType
    {
        RunFilterSection = 0,
        ChannelFilterSection = 1,
        CycleFilterSection = 2,
        AnalysisStepPurposeFilterSection = 3,
        AnalysisStepNameFilterSection = 4,
        CurveTypeFilterSection = 5,
        FlowCellFilterSection = 6,
        TemperatureFilterSection = 7,
        ImmobilizedLigandFilterSection = 8,
        ControlTypeFilterSection = 9,
        SolutionFilterSection = 10,
        ConcentrationFilterSection = 11,
        ContactTimeFilterSection = 12,
        DissociationTimeFilterSection = 13,
        FlowRateFilterSection = 14,
        MolecularWeightFilterSection = 15,
        LigandFilterSection = 16,
        AbaFlankingSolutionFilterSection = 17,
        AbaPreAnalyteContactTimeFilterSection = 18,
        UserDefinedVariableFilterSection = 19,
    }
}
