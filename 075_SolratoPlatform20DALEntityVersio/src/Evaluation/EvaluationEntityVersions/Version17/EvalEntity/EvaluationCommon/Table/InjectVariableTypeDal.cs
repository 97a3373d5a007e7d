/*
 * Thirty-two injection variables for tables, numbered 0 to 31 with Solution as 0; the trailing
 * comma after PlateIdentityB adds no member.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table
{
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
        /// <summary>
        /// Position and plate identity entries take 24 to 31, pairing each position with its plate
        /// identity for the plain, flanking, A and B cases.
        /// </summary>
        Position,
        PlateIdentity,
        FlankingPosition,
        FlankingPlateIdentity,
        PositionA,
        PlateIdentityA,
        PositionB,
        PlateIdentityB,
    }
}
