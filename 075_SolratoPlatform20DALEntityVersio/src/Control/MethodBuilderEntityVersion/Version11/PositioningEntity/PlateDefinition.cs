/*
 * Plain pair of plate type and plate name, listed in PositioningSettings.PlateDefinitions and
 * carrying no data contract attributes.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity
{
    public class PlateDefinition
    {
        public string PlateType { get; set; }
        public string PlateName { get; set; }
    }
}
