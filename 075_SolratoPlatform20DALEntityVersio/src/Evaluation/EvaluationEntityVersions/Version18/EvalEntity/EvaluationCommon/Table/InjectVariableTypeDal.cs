/*
 * Injection variable kinds numbered implicitly 0 to 31: single-solution fields at 0 to 13, A and B
 * variants at 14 to 23, then position and plate identity fields at 24 to 31.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table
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
        /// <summary>
        /// ControlTypeB sits at 19 inside the A group, before SolutionB at 20, so the B fields are
        /// not contiguous.
        /// </summary>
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
