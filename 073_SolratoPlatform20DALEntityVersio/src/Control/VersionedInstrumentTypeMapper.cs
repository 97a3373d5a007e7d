/*
 * Converts between the versioned instrument-type enum used in stored method-template XML and the
 * model's InstrumentType in both directions, using two lookup tables. It also wraps a model value
 * in an InstrumentTypeMethodTemplate or unwraps one.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodTemplateEntityRoot;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control
{
    public static class VersionedInstrumentTypeMapper
    {
        /// <summary>
        /// Single source of the pairing, from which the reverse table is built. It must stay
        /// declared above the reverse map, because static initializers run in text order and
        /// ToDictionary would otherwise read a null field.
        /// </summary>
        private static readonly IReadOnlyDictionary<VersionedInstrumentType, InstrumentType> VersionedToNonVersionedMap = new Dictionary<VersionedInstrumentType, InstrumentType>
        {
            {VersionedInstrumentType.Solrato8K, InstrumentType.Solrato8K},
            {VersionedInstrumentType.SolratoT100, InstrumentType.SolratoT100},
            {VersionedInstrumentType.SolratoT200, InstrumentType.SolratoT200},
            {VersionedInstrumentType.SolratoS200, InstrumentType.SolratoS200},
            {VersionedInstrumentType.Solrato8KPlus, InstrumentType.Solrato8KPlus},
            {VersionedInstrumentType.Prototype, InstrumentType.Prototype},
            {VersionedInstrumentType.NotSupported, InstrumentType.NotSupported},
        };

        /// <summary>
        /// ToDictionary throws on duplicate keys, so each model value may appear only once in the
        /// table above.
        /// </summary>
        private static readonly IReadOnlyDictionary<InstrumentType, VersionedInstrumentType> NonVersionedToVersionedMap =
            VersionedToNonVersionedMap.ToDictionary(p => p.Value, p => p.Key);


        public static VersionedInstrumentType ToVersionedInstrumentType(this InstrumentType instrumentType)
        {
            // The indexer throws KeyNotFoundException for any value missing from the tables.
            return NonVersionedToVersionedMap[instrumentType];
        }

        public static InstrumentType ToNonVersionedInstrumentType(this VersionedInstrumentType versionedInstrumentType)
        {
            return VersionedToNonVersionedMap[versionedInstrumentType];
        }

        public static VersionedInstrumentType ToVersionedInstrumentType(this InstrumentTypeMethodTemplate instrumentTypeMethodTemplate)
        {
            return NonVersionedToVersionedMap[instrumentTypeMethodTemplate.InstrumentType];
        }

        public static InstrumentTypeMethodTemplate ToInstrumentTypeMethodTemplate(this VersionedInstrumentType versionedInstrumentType)
        {
            return new InstrumentTypeMethodTemplate { InstrumentType = VersionedToNonVersionedMap[versionedInstrumentType] };
        }
    }
}
