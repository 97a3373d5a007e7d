/*
 * Target temperature for a set-temperature activity, as a float.
 */
namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    public class InstrumentActivityParametersSetTemperature
    {
        public float Temperature { get; set; }
    }
}
