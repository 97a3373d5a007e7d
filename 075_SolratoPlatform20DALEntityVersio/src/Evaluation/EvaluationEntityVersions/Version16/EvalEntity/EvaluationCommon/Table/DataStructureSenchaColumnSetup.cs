/*
 * Names the variables table columns can show: general curve properties in one enum, injection
 * properties in the other, with A and B forms of solution, concentration, molecular weight,
 * contact time, control type, position and plate identity.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table
{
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
        ImmobilizedLigandLevel,
        ImmobilizedLigandMolecularWeight
    }

    /// <summary>
    /// Values run from Solution 0 to PlateIdentityB 31 in declaration order; appending a member
    /// keeps earlier numbers, inserting one shifts them.
    /// </summary>
    public enum InjectVariableTypeDal
    {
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
        FlowRate,
        Dilution,
        SolutionA,
        ConcentrationA,
        MolecularWeightA,
        ContactTimeA,
        ControlTypeA,
        ControlTypeB,
        SolutionB,
        ConcentrationB,
        MolecularWeightB,
        ContactTimeB,
        Position,
        PlateIdentity,
        FlankingPosition,
        FlankingPlateIdentity,
        PositionA,
        PlateIdentityA,
        PositionB,
        PlateIdentityB
    }
}
