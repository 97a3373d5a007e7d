/*
 * Maps instrument types to their needle family and back, using one fixed table. The reverse lookup
 * is built from that same table, so the two directions agree. Types not in the table belong to
 * family None.
 */
using Solrato.Platform20.DAL.Entity.Models;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Common
{
    public static class InstrumentTypeFamilyExtensions
    {
        private static readonly IReadOnlyDictionary<InstrumentType, InstrumentTypeFamily> TypeToFamilyMap =
            new Dictionary<InstrumentType, InstrumentTypeFamily>
            {
                {InstrumentType.Solrato8K, InstrumentTypeFamily.Solrato8Needle},
                {InstrumentType.Solrato8KPlus, InstrumentTypeFamily.Solrato8Needle},
                {InstrumentType.Solrato1K, InstrumentTypeFamily.Solrato1Needle},
                {InstrumentType.Solrato1KPlus, InstrumentTypeFamily.Solrato1Needle},
                {InstrumentType.Solrato1SPlus, InstrumentTypeFamily.Solrato1Needle}
            };

        /// <summary>
        /// Groups the table's types by family, so each family key lists every type mapped to it.
        /// </summary>
        private static readonly ILookup<InstrumentTypeFamily, InstrumentType> FamilyToTypesMap =
            TypeToFamilyMap.ToLookup(p => p.Value, p => p.Key);

        public static InstrumentTypeFamily ToInstrumentTypeFamily(this InstrumentType instrumentType)
        {
            if (!TypeToFamilyMap.TryGetValue(instrumentType, out var result))
                return InstrumentTypeFamily.None;
            return result;
        }

        public static InstrumentTypeFamily ToInstrumentTypeFamily(this IEnumerable<InstrumentType> instrumentTypes)
        {
            // Each type is mapped first and duplicates are dropped, so the count below is the
            // number of distinct families.
            var results = instrumentTypes.Select(ToInstrumentTypeFamily)
                .Distinct().ToList();
            // Exactly one family is required. 8K with 8KPlus gives Solrato8Needle, 8K with 1K
            // gives None, and an empty list gives None. A type missing from the table adds None as
            // a separate family, so mixing it with known types also gives None.
            if (results.Count != 1)
                return InstrumentTypeFamily.None;
            return results[0];
        }

        public static IEnumerable<InstrumentType> ToInstrumentTypes(this InstrumentTypeFamily instrumentTypeFamily)
        {
            // Families with no entry, None included, yield an empty sequence.
            if (!FamilyToTypesMap.Contains(instrumentTypeFamily))
                return Enumerable.Empty<InstrumentType>();

            return FamilyToTypesMap[instrumentTypeFamily];
        }
    }
}
