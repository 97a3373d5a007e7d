/*
 * Declares row kinds, numbered Predip 0 to PredipMixSolution 5, and corner directions, numbered
 * BottomLeft 0 to TopRight 3. Both are numbered implicitly in declaration order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity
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

	public enum PositioningDirection
	{
		BottomLeft,
		TopLeft,
		BottomRight,
		TopRight
	}
}
