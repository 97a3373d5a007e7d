/*
 * Caches a vial array for each combination of vial name and needle head, and records failed
 * lookups as null entries so they are remembered too.
 */
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
    internal class NeedleToVialsLookupCache
    {
        private Dictionary<string, Vial[]> _lookupTable = new Dictionary<string, Vial[]>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Builds a key such as A1:8,903 from name, needle count and spacing; the table ignores
        /// case, so a1:8,903 reaches the same entry.
        /// </summary>
        static string CreateKey(string vialName, MultiNeedle needles)
        {
            StringBuilder sb = new StringBuilder(vialName);
            sb.AppendFormat(CultureInfo.InvariantCulture, ":{0},{1}", needles.NumberOfNeedles, needles.NeedleSpacing);
            return sb.ToString();
        }

        // return false if needle+vialName combo has not yet been cached
        public bool TryGetCachedVialsAffectedByNeedles(string vialName, MultiNeedle needles, out Vial[] returnedVials)
        {
            string lookupKey = CreateKey(vialName, needles);
            // A cached failure is found as well: the method then returns true with a null array,
            // so callers must check the array and not just the result.
            if (!this._lookupTable.TryGetValue(lookupKey, out returnedVials))
            {
                return false;
            }

            return true;
        }

        public void AddCachedHit(string vialName, MultiNeedle needles, Vial[] vials)
        {
            string lookupKey = CreateKey(vialName, needles);
            this._lookupTable[lookupKey] = vials;
        }

        public void AddCachedFailure(string vialName, MultiNeedle needles)
        {
            string lookupKey = CreateKey(vialName, needles);
            this._lookupTable[lookupKey] = null;
        }
    }
}
