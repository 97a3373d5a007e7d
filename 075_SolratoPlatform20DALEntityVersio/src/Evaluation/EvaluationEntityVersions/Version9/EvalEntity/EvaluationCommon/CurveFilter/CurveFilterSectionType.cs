/*
 * The sections of a curve filter, one for each attribute that curves can be filtered on. These
 * cover run and cycle data, injection settings, and user-defined variables.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveFilter
{
    public enum CurveFilterSectionType
    {
        /// <summary>
        /// Values follow declaration order, from RunFilterSection at 0 to MixFractionFilterSection
        /// at 21. Adding a section anywhere but at the end shifts the numbers of every section
        /// after it.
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
        MixFractionFilterSection
    }
}
