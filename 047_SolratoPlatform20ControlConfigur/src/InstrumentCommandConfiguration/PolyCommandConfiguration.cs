/*
 * Looks up poly injection settings by injection count. The constructor indexes the given parts by
 * NumberOfInjections and records the smallest and largest count, so callers can check a count
 * against these bounds before calling GetConfigurationFor.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
    public class PolyCommandConfiguration : IPolyCommandConfiguration
    {
        private Dictionary<int, PolyPartConfiguration> Configurations { get; }

        public PolyPartConfiguration GetConfigurationFor(int parts)
        {
            // The dictionary indexer throws KeyNotFoundException for any count with no part,
            // including a count between the minimum and maximum that has no part of its own.
            return Configurations[parts];
        }

        public int MinimumNumberOfInjections { get; }
        public int MaximumNumberOfInjections { get; }

        public PolyCommandConfiguration(IEnumerable<PolyPartConfiguration> partConfigurations)
        {
            // ToDictionary throws ArgumentException when two parts have the same count, and an
            // empty sequence makes Min throw InvalidOperationException.
            Configurations = partConfigurations?.ToDictionary(part => part.NumberOfInjections);
            MinimumNumberOfInjections = Configurations.Keys.Min();
            MaximumNumberOfInjections = Configurations.Keys.Max();
        }
    }
}
