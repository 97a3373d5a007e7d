/*
 * Either auto-position every row, or only rows that are new or changed.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity
{
    public enum PositioningMode
    {
        AutoPosition,
        OnlyAutoPositionNewOrChangedRows
    }
}
