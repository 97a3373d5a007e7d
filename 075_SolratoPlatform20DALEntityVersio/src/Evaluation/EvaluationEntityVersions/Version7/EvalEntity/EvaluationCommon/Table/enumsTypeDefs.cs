/*
 * Table column variable enums, split into general curve properties and injection variables.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// Thirteen members, numbered 0 to 12.
    /// </summary>
    public enum GeneralVariableTypeDal
    {
        CurveId,

        RunNumber,

        CycleId,

        AnalysisStepPurpose,

        AnalysisStepName,

        Channel,

        FlowCell,

        Type,

        Temperature,

        Excluded,

        Markers,

        ImmobilizedLigand,

        ImmobilizedLigandLevel
    }

    /// <summary>
    /// Enumeration of columns that are injection variables.
    /// </summary>
    public enum InjectVariableTypeDal
    {
        /// <summary>
        /// Also numbered 0 to 12, so a number alone does not tell which of the two enums it came
        /// from; the type must travel with it.
        /// </summary>
        Solution,

        Concentration,

        InjectionType,

        ControlType,

        MolecularWeight,

        ContactTime,

        DissociationTime,

        PreAnalyteSolution,

        PreAnalyteContactTime,

        SckConcentration,

        MixSolution,

        MixRatio,

        FlowRate
    }
}
