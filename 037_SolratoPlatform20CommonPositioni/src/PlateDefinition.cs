/*
 * Holds a plate type and a plate name.
 */
namespace Solrato.Platform20.Common.Positioning
{
    public class PlateDefinition
    {
        public string PlateType { get; set; }
        public string PlateName { get; set; }
    }
}
