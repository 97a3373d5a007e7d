/*
 * Summarises the temperatures seen while estimating as a count plus the lowest and highest value.
 * It is built by TemperatureChangesBuilder.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer
{
    public class TemperatureChanges
    {
        public int Count { get; private set; }
        public float TemperatureMin { get; private set; }
        public float TemperatureMax { get; private set; }

        public TemperatureChanges()
        {
        }

        public TemperatureChanges(int count, float temperatureMin,float temperatureMax)
        {
            Count = count;
            // The bounds may arrive in either order: (3, 60, 25) stores min 25 and max 60.
            TemperatureMin = Math.Min(temperatureMin, temperatureMax);
            TemperatureMax = Math.Max(temperatureMin, temperatureMax);
        }

        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture,
                "Count={0}, TemperatureMin={1}, TemperatureMax={2}", Count, TemperatureMin, TemperatureMax);
        }
    }
}
