using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    /// <summary>
    /// Parses instrument type name strings
    /// </summary>
    public static class InstrumentTypeParser
    {
        /// <summary>
        /// Lookups ignore case, and several names map to one type. For example, "UNOBase" and
        /// "Solrato1K" both give Solrato1K.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, InstrumentType> NameToTypeMap = new Dictionary<string, InstrumentType>(StringComparer.OrdinalIgnoreCase)
        {
            { "SolratoT100", InstrumentType.SolratoT100 },
            { "SolratoT200", InstrumentType.SolratoT200 },
            { "SolratoS200", InstrumentType.SolratoS200 },
            { "Solrato8K", InstrumentType.Solrato8K },
            { "Solrato8K+", InstrumentType.Solrato8KPlus },
            { "Prototype", InstrumentType.Prototype },
            { "NotSupported", InstrumentType.NotSupported },
            { "UNOBase", InstrumentType.Solrato1K },
            { "UNOMedium", InstrumentType.Solrato1KPlus },
            { "UNOPlus", InstrumentType.Solrato1SPlus },
            { "Solrato1K", InstrumentType.Solrato1K },
            { "Solrato1K+", InstrumentType.Solrato1KPlus },
            { "Solrato1S+", InstrumentType.Solrato1SPlus }
        };

        /// <summary>
        /// Try to parse an instrument type from a string
        /// </summary>
        /// <param name="instrumentTypeName">Name of the instrument type (case insensitive)</param>
        /// <param name="instrumentType">Resulting type if parse was successful</param>
        /// <returns>If the parse was a success</returns>
        public static bool TryParse(string instrumentTypeName, out InstrumentType instrumentType)
        {
            // A null name throws ArgumentNullException from the dictionary lookup; it does not
            // return false.
            return InstrumentTypeParser.NameToTypeMap.TryGetValue(instrumentTypeName, out instrumentType);
        }
    }
}
