using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
    /// <summary>
    /// Rack definitions given as a collection (the racks an instrument configuration supports), and
    /// lookup by rack name: a method names a rack by its file name without extension, case ignored.
    /// </summary>
    public partial class RackDefinitions
    {
        public static RackDefinitions Empty { get; } = new RackDefinitions(Enumerable.Empty<RackDefinition>());

        public RackDefinitions(IEnumerable<RackDefinition> definitions)
        {
            foreach (var definition in definitions)
            {
                _definitions[definition.FileName] = definition;
            }
        }

        public bool TryGetDefinition(string rackName, out RackDefinition definition)
        {
            definition = _definitions.Values.FirstOrDefault(d => string.Equals(d.FileNameWithoutExtension, rackName, StringComparison.OrdinalIgnoreCase));
            return definition != null;
        }

        public RackDefinition GetDefinition(string rackName)
        {
            if (!TryGetDefinition(rackName, out var definition))
            {
                throw new KeyNotFoundException("No rack definition named " + rackName);
            }
            return definition;
        }
    }
}
