/*
 * Bottle choices with implicit values: None 0, Water 1, Buffer 2, CustomReagent 3,
 * NoViablePosition 4.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity.Positions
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
