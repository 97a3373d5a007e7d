/*
 * Defines two enums naming table variables, one for general curve properties and one for injection
 * properties. Values are implicit declaration indexes, and the injection enum repeats property
 * families for sub-injections: plain, then A and B, then Poly A to E.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// CurveId is 0 and the default; CurveName is last at 14.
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
        ImmobilizedLigandLevel,
        ImmobilizedLigandMolecularWeight,
        CurveName
    }
    
    public enum InjectVariableTypeDal
    {
        /// <summary>
        /// Solution is 0, and the plain block through Dilution fills 0 to 13 before SolutionA
        /// starts at 14.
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

        /// <summary>
        /// Blank lines do not reset numbering: FlankingPosition is 26 and PositionA is 28.
        /// </summary>
        FlankingPosition,
        FlankingPlateIdentity,

        PositionA,
        PlateIdentityA,
        PositionB,
        PlateIdentityB,

        /// <summary>
        /// The Poly members are grouped by property, with A to E in a row, from ConcentrationPolyA
        /// at 32 to PlateIdentityPolyE at 66.
        /// </summary>
        ConcentrationPolyA,
        ConcentrationPolyB,
        ConcentrationPolyC,
        ConcentrationPolyD,
        ConcentrationPolyE,
        ContactTimePolyA,
        ContactTimePolyB,
        ContactTimePolyC,
        ContactTimePolyD,
        ContactTimePolyE,
        MolecularWeightPolyA,
        MolecularWeightPolyB,
        MolecularWeightPolyC,
        MolecularWeightPolyD,
        MolecularWeightPolyE,
        SolutionPolyA,
        SolutionPolyB,
        SolutionPolyC,
        SolutionPolyD,
        SolutionPolyE,
        ControlTypePolyA,
        ControlTypePolyB,
        ControlTypePolyC,
        ControlTypePolyD,
        ControlTypePolyE,
        PositionPolyA,
        PositionPolyB,
        PositionPolyC,
        PositionPolyD,
        PositionPolyE,
        PlateIdentityPolyA,
        PlateIdentityPolyB,
        PlateIdentityPolyC,
        PlateIdentityPolyD,
        PlateIdentityPolyE,
    }
}
