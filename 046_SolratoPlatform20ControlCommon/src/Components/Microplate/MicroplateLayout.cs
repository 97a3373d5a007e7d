/*
 * Names the two supported microplate sizes, 96 and 384 wells.
 */
namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    public enum MicroplateLayout
    {
        Wells96,
        Wells384
    }
}
