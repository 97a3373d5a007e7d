/*
 * Position row kinds numbered from zero: Predip is 0, PredipMixSolution 5, then DepositionSolution
 * through ReturnPosition take 6 to 9.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity
{
	public enum PositionRowType
	{
		Predip,
		MixSolution,
		MixPosition,
		Injection,
		FlankingInjection,
		PredipMixSolution,
		DepositionSolution,
		ElutionSolution,
		WashSolution,
		ReturnPosition
	}
}
