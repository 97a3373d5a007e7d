/*
 * Pairs a plate type with a plate name as plain properties without serialization attributes.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity
{
    public class PlateDefinition
    {
        public string PlateType { get; set; }

        public string PlateName { get; set; }
    }
}
