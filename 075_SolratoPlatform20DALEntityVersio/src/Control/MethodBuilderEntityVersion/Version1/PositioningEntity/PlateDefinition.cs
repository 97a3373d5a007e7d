/*
 * Pairs a plate type with a plate name; both are free strings with no checks.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.PositioningEntity
{
    public class PlateDefinition
    {
        public string PlateType { get; set; }

        public string PlateName { get; set; }
    }
}
