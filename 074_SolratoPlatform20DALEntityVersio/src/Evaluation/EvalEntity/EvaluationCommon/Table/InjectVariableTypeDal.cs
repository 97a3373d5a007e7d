/*
 * Inject variables for tables, from Solution 0 through PlateIdentityB 31, with the A and B
 * sub-injection variables starting at 14.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table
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
        /// The position and plate identity pairs take values 24 to 31, with each position directly
        /// followed by its plate identity.
        /// </summary>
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
