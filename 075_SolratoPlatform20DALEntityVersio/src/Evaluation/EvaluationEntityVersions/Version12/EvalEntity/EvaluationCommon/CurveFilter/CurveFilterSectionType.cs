/*
 * Names the sections of the curve filter, one per curve property, from RunFilterSection at 0 to
 * DilutionFilterSection at 22.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter
{
    public enum CurveFilterSectionType
    {
        RunFilterSection = 0,
        ChannelFilterSection = 1,
        CycleFilterSection = 2,
        AnalysisStepPurposeFilterSection = 3,
        AnalysisStepNameFilterSection = 4,
        CurveTypeFilterSection = 5,
        /// <summary>
        /// Each member has an explicit integer, so adding a member between others leaves the
        /// existing values unchanged.
        /// </summary>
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
        /// <summary>
        /// The Aba entries cover the flanking solution and the pre-analyte contact time, at 17 and
        /// 18.
        /// </summary>
        AbaFlankingSolutionFilterSection = 17,
        AbaPreAnalyteContactTimeFilterSection = 18,
        UserDefinedVariableFilterSection = 19,
        MixSolutionFilterSection = 20,
        MixFractionFilterSection = 21,
        DilutionFilterSection = 22
    }
}
