/*
 * Names the sections of the curve filter, one per curve property a filter can act on, with
 * separate A and B sections for solution, concentration, molecular weight, contact time and
 * control type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Values follow declaration order from RunFilterSection 0 to MolecularWeightBFilterSection 32;
    /// ControlTypeB comes right after ControlTypeA, so the B sections are not in the same order as
    /// the A sections and cannot be paired with them by a fixed offset.
    /// </summary>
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
        ControlTypeBFilterSection,
        ContactTimeBFilterSection,
        SolutionBFilterSection,
        ConcentrationBFilterSection,
        MolecularWeightBFilterSection,
    }
}
