/*
 * Distinguishes the two holder kinds, a plate or a rack.
 */
namespace Solrato.Platform20.Control.Common.Components.PosSettings.PlateSelect
{
    public enum RackType
    {
        Plate,
        Rack
    }
}
