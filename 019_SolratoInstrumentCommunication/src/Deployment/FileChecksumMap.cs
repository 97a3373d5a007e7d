/*
 * Maps file names to 32-bit checksums, matching keys case-insensitively under the invariant
 * culture.
 */
using System.Collections.Generic;

namespace Solrato.InstrumentCommunication.Deployment
{
    public class FileChecksumMap : Dictionary<string, uint>
    {
        public FileChecksumMap() : base(System.StringComparer.InvariantCultureIgnoreCase)
        {
        }
    }
}
