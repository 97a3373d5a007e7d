using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    /// <summary>
    /// Contains a collection of all the racks
    /// </summary>
    public sealed class RackConfiguration
    {
        private readonly Dictionary<string, RackDefinition> _supportedRacks;

        /// <summary>
        /// Constructor of the rack configurations
        /// </summary>
        /// <param name="defaultReagentRack">
        /// The default reagent rack, which may be <code>null</code>.
        /// </param>
        /// <param name="supportedRackTypes">The rack types supported by this instrument</param>
        public RackConfiguration(RackDefinition defaultReagentRack, IEnumerable<RackDefinition> supportedRackTypes)
        {
            DefaultReagentRack = defaultReagentRack;
            // Racks are keyed by file name without the directory, ignoring case. Two racks with
            // the same bare name make ToDictionary throw ArgumentException.
            _supportedRacks = supportedRackTypes?.ToDictionary(rack => Path.GetFileName(rack.FileName), StringComparer.OrdinalIgnoreCase) ?? throw new ArgumentNullException(nameof(supportedRackTypes));

            // The default rack must be one of the supported instances. It is matched by value
            // equality against the dictionary values, not by name.
            if (defaultReagentRack != null && !_supportedRacks.ContainsValue(defaultReagentRack))
                throw new ArgumentException("default reagent rack is not part of the given supported racks", nameof(defaultReagentRack));
        }

        /// <summary>
        /// The default reagent rack definition. This may be <code>null</code> for instrument configurations that don't 
        /// control a hotel.
        /// </summary>
        public RackDefinition DefaultReagentRack { get; }

        /// <summary>
        /// The racks of the instrument
        /// </summary>
        public IEnumerable<RackDefinition> SupportedRackTypes { get { return _supportedRacks.Values; } }

        /// <summary>
        /// The rack definitions of the instrument
        /// </summary>
        public RackDefinitions RackDefinitions { get { return new RackDefinitions(SupportedRackTypes); } }

        /// <summary>
        /// Tests whether the physical configuration contains a rack
        /// </summary>
        /// <param name="rackId">FileName to look for</param>
        /// <returns>if the rack is supported</returns>
        public bool SupportsRack(string rackId)
        {
            // The id must be the bare file name, because the keys were stripped of their
            // directory. Case does not matter.
            return _supportedRacks.ContainsKey(rackId);
        }

        /// <summary>
        /// Tries to get a rack
        /// </summary>
        /// <param name="rackId">FileName to look for</param>
        /// <param name="rack">rack</param>
        /// <returns>if the rack was supported</returns>
        public bool TryGetRack(string rackId, out RackDefinition rack)
        {
            return _supportedRacks.TryGetValue(rackId, out rack);
        }

        /// <summary>
        /// Merges a collection of rack configurations to form the rack configuration supporting all of them.
        /// </summary>
        /// <remarks>This normally used when the rack configurations come from different files concerning various
        /// module with an instrument.</remarks>
        /// <param name="configurations">The rack configurations to merge.</param>
        /// <returns>A merged rack configurations</returns>
        public static RackConfiguration Merge(IEnumerable<RackConfiguration> configurations)
        {
            // The first configuration with a non-null default rack decides the merged default.
            // Input order matters.
            var reagentRack = configurations.Select(cfg => cfg.DefaultReagentRack).FirstOrDefault(chip => chip != null);

            // This map uses the full FileName with ordinal, case-sensitive comparison, and the
            // first rack wins. The constructor then rekeys by bare file name ignoring case, so
            // entries that only collide there make it throw.
            var combinedRackFileNames = new Dictionary<string, RackDefinition>();
            foreach (var rack in configurations.SelectMany(cfg => cfg.SupportedRackTypes))
            {
                if (!combinedRackFileNames.ContainsKey(rack.FileName))
                {
                    combinedRackFileNames.Add(rack.FileName, rack);
                }
            }

            return new RackConfiguration(reagentRack, combinedRackFileNames.Values);
        }
    }
}
