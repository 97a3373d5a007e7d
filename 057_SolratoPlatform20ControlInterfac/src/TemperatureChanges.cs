/*
 * Immutable summary of temperature changes: a count plus minimum and maximum temperature, all set
 * once in the constructor.
 */
namespace Solrato.Platform20.Control.Interfaces
{
    public class TemperatureChanges
    {
        public int Count { get; }

        public float TemperatureMin { get; }

        public float TemperatureMax { get; }

        public TemperatureChanges(int count, float temperatureMin, float temperatureMax)
        {
            Count = count;
            TemperatureMin = temperatureMin;
            TemperatureMax = temperatureMax;
        }
    }
}
