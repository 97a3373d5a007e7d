using System;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    /// <summary>
    /// Helper methods for Instrument type
    /// </summary>
    public static class InstrumentTypeExtensions
    {
        /// <summary>
        /// Returns an user friendly name of the intrument type.
        /// </summary>
        /// <param name="instrumentType">Instrument type to get friendly name from.</param>
        /// <returns>Friendly instrument type name.</returns>
        public static string ToDisplayString(this InstrumentType instrumentType)
        {
            // Any type not listed, newly added types included, shows as "Unknown".
            switch (instrumentType)
            {
                case InstrumentType.Solrato8K:
                    return "Solrato 8K";
                case InstrumentType.SolratoT200:
                    return "Solrato T200";
                case InstrumentType.SolratoT100:
                    return "Solrato T100";
                case InstrumentType.SolratoS200:
                    return "Solrato S200";

                default:
                    return "Unknown";
            }
        }
    }
}
