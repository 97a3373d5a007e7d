/*
 * Splits method builder configurations into included and excluded sets and answers questions about
 * the included ones: which instrument types or families they cover, which rack types they support
 * together, and which temperature configuration to use. The first included configuration guides
 * the rest. Rack definitions are merged by case-insensitive name, and the temperature
 * configuration with the widest tray range is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    public sealed class ActiveConfigurations
    {
        public ActiveConfigurations(IEnumerable<MethodBuilderConfiguration> included, IEnumerable<MethodBuilderConfiguration> excluded)
        {
            // Both inputs are materialised into lists once, so later enumeration does not rerun
            // the caller's query; a null input throws.
            Included = included?.ToList() ?? throw new ArgumentNullException(nameof(included));
            Excluded = excluded?.ToList() ?? throw new ArgumentNullException(nameof(excluded));
            // Null when nothing is included.
            GuidingConfiguration = Included.FirstOrDefault();
        }

        public IEnumerable<MethodBuilderConfiguration> Included { get; }

        public IEnumerable<MethodBuilderConfiguration> Excluded { get; }

        public IEnumerable<MethodBuilderConfiguration> All => Included.Concat(Excluded);

        /// <summary>
        /// True only with two or more included configurations; Excluded is never counted.
        /// </summary>
        public bool IsSeveralInstrumentTypes => Included.Count() > 1;

        public MethodBuilderConfiguration GuidingConfiguration { get; }

        public bool ContainsInstrumentType(InstrumentType instrumentType)
        {
            return Included.Any(c => c.SystemConfiguration.InstrumentTypeEnum == instrumentType);
        }

        public bool ContainsInstrumentTypeFamily(InstrumentTypeFamily instrumentTypeFamily)
        {
            return Included.Any(c => c.SystemConfiguration.InstrumentTypeEnum.ToInstrumentTypeFamily() == instrumentTypeFamily);
        }

        public RackDefinitions ValidRackDefinitions
        {
            get =>
                new RackDefinitions(
                    Included.SelectMany(req => req.SystemConfiguration.RackConfiguration.SupportedRackTypes)
                            .Distinct(RackComparer.Instance));
        }

        public ITempsConfiguration GetValidTempsConfiguration
        {
            get
            {
                var configurations = Included.Select(req => req.MethodBuilderInstrumentConfiguration.CommandConfiguration.TempsConfiguration).ToList();
                // The widest range (max minus min) wins, and on a tie the first included one does;
                // for example, ranges 40 and 60 select the second configuration.
                var maxValue = configurations.Max(y => (y.TempTrayRange.CurrentMaxConfigurationValue - y.TempTrayRange.CurrentMinConfigurationValue));
                return configurations.First(x => (x.TempTrayRange.CurrentMaxConfigurationValue - x.TempTrayRange.CurrentMinConfigurationValue) == maxValue);
            }
        }

        private sealed class RackComparer : IEqualityComparer<RackDefinition>
        {
            public static RackComparer Instance { get; } = new RackComparer();

            private RackComparer()
            {
            }

            public bool Equals(RackDefinition x, RackDefinition y)
            {
                return StringComparer.OrdinalIgnoreCase.Equals(x.Name, y.Name);
            }

            public int GetHashCode(RackDefinition obj)
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Name);
            }
        }
    }
}
