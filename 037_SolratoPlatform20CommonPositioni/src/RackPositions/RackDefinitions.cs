/*
 * Loads a rack definition for every *.rack file in a directory at construction, keyed by the file
 * path as Directory.GetFiles returns it and skipping paths already loaded.
 * AvailableRackDefinitions then filters these definitions by rack type.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{    
    public partial class RackDefinitions
    {
        private readonly string _rackDefinitionDirectory;
        private readonly Dictionary<string, RackDefinition> _definitions = 
            new Dictionary<string, RackDefinition>();

        public RackDefinitions(string rackDefinitionDirectory)
        {
            _rackDefinitionDirectory = rackDefinitionDirectory;
            ReadDefinitions();
        }

        private void ReadDefinitions()
        {
            foreach (string file in Directory.GetFiles(_rackDefinitionDirectory, "*.rack")
                        .Where(file => !_definitions.ContainsKey(file)))
            {
                _definitions[file] = new RackDefinition(file);
            }
        }

        public List<RackDefinition> AvailableRackDefinitions(RackType rackType)
        {
            // Ordered by vial count first, with maximum vial volume breaking ties.
            return _definitions.Values.Where(rd => rd.RackType == rackType)
                .OrderBy(rd => rd.VialsCount).ThenBy(rd => rd.MaxVialVolume).ToList();
        }
    }
}
