/*
 * Holds one row of the list output as parsed strings and integers, plus Checked and
 * IsReadOnlyRegister flags, and can be copied with Clone.
 */
using System;
using System.Globalization;

namespace Solrato.InstrumentTerminal.BelvitraCom
{
    public class BelvitraComLogItem : ICloneable
    {
        public bool Checked { get; set; } = false;
        public string Name { get; set; }
        public string Card { get; set; }
        /// <summary>
        /// Drops the first character and parses the rest, e.g. 'C12' gives 12; values shorter than
        /// two characters give 0.
        /// </summary>
        public int CardAsNumber => Card.Length < 2? 0:
            int.Parse(Card.Substring(1), NumberStyles.Number, NumberFormatInfo.InvariantInfo);
        public string Address { get; set; }
        /// <summary>
        /// Skips a two-character prefix and parses the rest as hex, e.g. '0x1F' gives 31; values
        /// shorter than two characters give 0.
        /// </summary>
        public int AddressAsNumber => Address.Length < 2? 0:
            int.Parse(Address.Substring(2), NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo);
        public int RegisterAddress { get; set; }
        public bool IsReadOnlyRegister { get; set; } = false;
        public string LastWrite { get; set; }
        public string LastRead { get; set; }
        public int Packets { get; set; }
        public string SentBytes { get; set; }
        public int ReceivedBytes { get; set; }
        public int Sequence { get; set; } = 0;
        public int Log { get; set; }

        public object Clone()
        {
            // MemberwiseClone copies each property value, so the copy shares the same string
            // references.
            return MemberwiseClone();
        }
    }
}
