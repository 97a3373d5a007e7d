/*
 * Settings of one SPI log entry, with a numeric view of its address string and a memberwise copy.
 */
using System;
using System.Globalization;

namespace Solrato.InstrumentTerminal
{
    public class SpiLogItem : ICloneable
    {
        public bool Checked { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public int AddressAsNumber
        {
            get
            {
                // Characters after the first two are parsed as hexadecimal; for example "0x1F"
                // gives 31. A shorter Address gives 0.
                if (Address.Length < 2)
                {
                    return 0;
                }
                else
                {
                    return int.Parse(Address.Substring(2), NumberStyles.AllowHexSpecifier,
                        NumberFormatInfo.InvariantInfo);
                }
            }
        }
        public int Frequency { get; set; }
        public uint Register { get; set; }
        public bool IsRegster { get; set; }
        public int Packets { get; set; }
        public int Bytes { get; set; }
        public int Sequence { get; set; }
        public int PreDelay { get; set; }
        public int PostDelay { get; set; }
        public int Log { get; set; }

        public object Clone()
        {
            // Each property is a value type or a string, so the shallow copy shares nothing
            // mutable with the original.
            return this.MemberwiseClone();
        }
    }
}
