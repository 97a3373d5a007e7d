/*
 * Two vial size preferences; Small has value zero and is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity
{
    public enum VialAffinity
    {
        Small,
        Large
    }
}
