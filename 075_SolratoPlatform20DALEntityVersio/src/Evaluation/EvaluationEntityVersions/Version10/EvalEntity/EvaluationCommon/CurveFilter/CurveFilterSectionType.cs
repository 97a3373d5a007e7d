/*
 * Names each section of a curve filter, one for each curve property that can be filtered on. The
 * 23 members are numbered 0 to 22 in declaration order, so RunFilterSection is the default.
 * Inserting a member shifts the number of every later one; for example, DilutionFilterSection is
 * 22.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveFilter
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
        DilutionFilterSection
    }
}
