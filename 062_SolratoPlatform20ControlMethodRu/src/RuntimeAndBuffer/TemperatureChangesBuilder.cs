/*
 * Collects temperatures one by one and reduces them to a TemperatureChanges summary. Values are
 * stored as integer thousandths of a degree, truncated, so 25.0004 becomes 25000, and repeats
 * compare exactly at that resolution.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer
{
    public class TemperatureChangesBuilder : ICloneable
    {
        private readonly List<int> _temperatures = new List<int>();

        private static int ToFixPoint(float temperature)
        {
            return (int)(temperature * 1000.0f);
        }

        private static float FromFixPoint(int fixPointTemperature)
        {
           return fixPointTemperature / 1000.0f;
        }

        internal void AddTemperature(float temperature)
        {
            int convertedTemperature = ToFixPoint(temperature);
            // Only an immediate repeat is skipped: 25, 25, 30, 25 stores 25, 30, 25, so Build
            // reports a count of 3. LastOrDefault yields 0 on an empty list, so a first
            // temperature of 0 is not stored.
            if (_temperatures.LastOrDefault() == convertedTemperature)
            {
                return;
            }
            _temperatures.Add(convertedTemperature);
        }

        internal TemperatureChanges Build()
        {
            int count = _temperatures.Count;
            // An empty builder gives a count of 0 with min and max both 0.
            if (_temperatures.Count == 0)
            {
                return new TemperatureChanges( count, 0, 0);
            }

            float min = FromFixPoint(_temperatures.Min());
            float max = FromFixPoint(_temperatures.Max());

            return new TemperatureChanges(count, min, max);
        }

        public object Clone()
        {
            var clone = new TemperatureChangesBuilder();
            foreach (var temp in _temperatures)
            {
                clone._temperatures.Add(temp);
            }
            return clone;
        }
    }
}
