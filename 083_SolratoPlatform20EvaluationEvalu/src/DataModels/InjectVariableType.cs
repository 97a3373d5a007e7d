/*
 * Lists injection variables from solution and concentration through flow rate and dilution,
 * followed by A- and B-suffixed variants and position and plate identity members. Values are
 * implicit, from 0 (Solution) to 31 (PlateIdentityB), so adding a member anywhere but the end
 * shifts later numbers.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
	public enum InjectVariableType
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
	};
}
