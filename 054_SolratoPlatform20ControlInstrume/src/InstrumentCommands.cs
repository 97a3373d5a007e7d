/*
 * Builds instrument command text for chip data, formatting every interpolated value with the
 * invariant culture.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System;

using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    internal class InstrumentCommands
    {
        internal static string Invariant(IFormattable formattable)
        {
            return formattable.ToString(null, CultureInfo.InvariantCulture); // [CA1305]
        }

        /// <summary>
        /// Replaces double quotes with single quotes and then wraps the result in double quotes, so
        /// a"b becomes "a'b".
        /// </summary>
        internal static string QuoteData(string data)
        {
            return string.Format(CultureInfo.InvariantCulture, "\"{0}\"",
                Regex.Replace(data, "\"", "'", RegexOptions.Compiled | RegexOptions.CultureInvariant));
        }

        internal static string DequoteData(string data)
        {
            return data.Replace("\"", "'");
        }

        /// <summary>
        /// Returns two commands separated by a newline. The config line quotes each text value on
        /// its own, while the StatusFile line quotes each whole key=value pair after changing inner
        /// double quotes to single ones.
        /// </summary>
        internal static string SaveChipData(Chip chip)
        {
            return
                Invariant($"config [Chip]Id={chip.ChipId} [Chip]Type={QuoteData(chip.ChipType)} [Chip]Name={QuoteData(chip.Name)} [Chip]LotNr={QuoteData(chip.LotNumber)}\n") +
                Invariant($"StatusFile ChipId={chip.ChipId} \"ChipType={DequoteData(chip.ChipType)}\" \"ChipName={DequoteData(chip.Name)}\" \"ChipLotNr={DequoteData(chip.LotNumber)}\"");
        }
    }

}
