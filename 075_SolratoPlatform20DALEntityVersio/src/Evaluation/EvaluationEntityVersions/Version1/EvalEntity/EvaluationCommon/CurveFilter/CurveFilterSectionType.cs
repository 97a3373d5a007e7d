/*
 * Twenty filter section kinds with explicit, contiguous codes from 0 to 19; because each code is
 * written out, reordering the lines leaves every integer unchanged.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveFilter
{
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
        /// <summary>
        /// Highest code, 19; a new section would take 20 to keep the range contiguous.
        /// </summary>
        UserDefinedVariableFilterSection = 19
    }
}
