/*
 * Curve filter section kinds, each named for a curve property, numbered implicitly from
 * RunFilterSection at 0 to UserDefinedVariableFilterSection at 19.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Identifies all filtering options.
    /// </summary>
    public enum CurveFilterSectionType
    {
        /// <summary>
        /// RunFilterSection, as 0, is the value of an unset field.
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

        /// <summary>
        /// Inserting a member anywhere here renumbers every member that follows it.
        /// </summary>
        AbaPreAnalyteContactTimeFilterSection,

        /// <summary>
        /// 
        /// User defined variable
        /// </summary>
        UserDefinedVariableFilterSection,
    }
}
