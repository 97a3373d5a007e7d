/*
 * Names the ways curves can be grouped, one per curve property, from AllCurvesGroupingChoice at 0
 * to DilutionGroupingChoice at 24.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum GroupingChoiceType
    {
        /// <summary>
        /// AllCurvesGroupingChoice is 0, the value an unset field of this type holds.
        /// </summary>
        AllCurvesGroupingChoice = 0,
        RunGroupingChoice = 1,
        AnalysisStepPurposeGroupingChoice = 2,
        AnalysisStepNameGroupingChoice = 3,
        TemperatureGroupingChoice = 4,
        CurveTypeGroupingChoice = 5,
        FlowCellGroupingChoice = 6,
        ChannelGroupingChoice = 7,
        ChannelByChannelGroupingChoice = 8,
        CycleGroupingChoice = 9,
        ImmobilizedLigandGroupingChoice = 10,
        SolutionGroupingChoice = 11,
        ConcentrationGroupingChoice = 12,
        ContactTimeGroupingChoice = 13,
        DissociationTimeGroupingChoice = 14,
        FlowRateGroupingChoice = 15,
        MolecularWeightGroupingChoice = 16,
        LigandGroupingChoice = 17,
        ControlTypeGroupingChoice = 18,
        /// <summary>
        /// The Aba entries cover the flanking solution and the pre-analyte contact time, at 19 and
        /// 20.
        /// </summary>
        AbaFlankingSolutionGroupingChoice = 19,
        AbaPreAnalyteContactTimeGroupingChoice = 20,
        UserDefinedVariableGroupingChoice = 21,
        MixSolutionGroupingChoice = 22,
        MixFractionGroupingChoice = 23,
        DilutionGroupingChoice = 24
    }
}
