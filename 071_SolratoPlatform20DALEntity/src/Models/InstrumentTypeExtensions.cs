using System;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Models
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

        /// <summary>
        /// The display name without the product prefix, for example "T200".
        /// </summary>
        public static string ToShortDisplayString(this InstrumentType instrumentType)
        {
            const string prefix = "Solrato ";
            var displayString = instrumentType.ToDisplayString();
            return displayString.StartsWith(prefix, StringComparison.Ordinal) ? displayString.Substring(prefix.Length) : displayString;
        }

        /// <summary>
        /// True for the S-series (Series 8) types listed in <see cref="InstrumentTypeFamilies"/>.
        /// </summary>
        public static bool IsSeries8InstrumentType(this InstrumentType instrumentType)
        {
            return InstrumentTypeFamilies.SolratoSeries8InstrumentTypes.Contains(instrumentType);
        }

        /// <summary>
        /// True for the T-series (Series 1) types listed in <see cref="InstrumentTypeFamilies"/>.
        /// </summary>
        public static bool IsSeries1InstrumentType(this InstrumentType instrumentType)
        {
            return InstrumentTypeFamilies.SolratoSeries1InstrumentTypes.Contains(instrumentType);
        }

        /// <summary>
        /// Converts the instrument type name reported by the instrument; a name that is not a
        /// known type gives <see cref="InstrumentType.NotSupported"/>.
        /// </summary>
        public static InstrumentType FromInstrumentTypeString(string instrumentType)
        {
            return Enum.TryParse(instrumentType, true, out InstrumentType result) && Enum.IsDefined(typeof(InstrumentType), result)
                ? result
                : InstrumentType.NotSupported;
        }
    }
}
