/*
 * Bottle choices, from None at 0 to NoViablePosition at 4, each value set by declaration order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity.Positions
{
    public enum Bottle
    {
        None,
        Water,
        Buffer,
        CustomReagent,
        NoViablePosition
    }
}
