/*
 * Column or row order for vial positioning; Column has value zero and is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity
{
    public enum PositioningVialRowDirection
    {
        Column,
        Row
    }
}
