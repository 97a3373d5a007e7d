/*
 * Names a plate and gives its plate type as two plain strings.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.PositioningEntity
{
    public class PlateDefinition
    {
        public string PlateType { get; set; }

        public string PlateName { get; set; }
    }
}
