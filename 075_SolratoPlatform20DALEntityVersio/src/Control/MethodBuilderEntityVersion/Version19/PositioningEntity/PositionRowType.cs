/*
 * Position row kinds numbered from zero: Predip is 0 and PredipMixSolution is 5.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity
{
	public enum PositionRowType
	{
		Predip,
		MixSolution,
		MixPosition,
		Injection,
		FlankingInjection,
		PredipMixSolution
	}
}
