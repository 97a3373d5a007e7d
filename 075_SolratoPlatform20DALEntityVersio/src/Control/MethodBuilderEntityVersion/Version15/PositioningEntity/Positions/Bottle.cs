/*
 * Lists bottle choices, numbered from None at 0 to NoViablePosition at 4.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity.Positions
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
