/*
 * Parses one dip line of the form header=data, where the header is either a legacy comma-separated
 * form or a tagged form. The parser keeps the data part and the chosen format for a later
 * GetDipData call, so ParseDip must run first, and each call replaces the stored state.
 */
using System;
using System.Globalization;

namespace DipCheck
{
    public class DipParser
    {
        private bool _isSolratoKFormat;
        private string _dipData;

        public DipParser()
        {
            _isSolratoKFormat = false;
            _dipData = null;
        }

        public bool IsSolratoKFormat
        {
            get
            {
                return _isSolratoKFormat;
            }
        }

        /// <summary>
        /// A legacy header is "row,time" with the time in milliseconds: "3,1500" gives row 3 and
        /// Time 1.5. A negative time leaves Time at NotUsed.
        /// </summary>
        private DipHeader ParseLegacyDipHeader(string dipHeader)
        {
            var result = new DipHeader();
            var parts = dipHeader.Split(',');
            result.DiodeRow = int.Parse(parts[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
            var time = int.Parse(parts[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
            if (time >= 0)
            {
                result.Time = time / 1000.0f;
            }
            return result;
        }

        /// <summary>
        /// Tagged tokens are separated by ';', and each is a one-letter tag followed by its value,
        /// as in "R2;K1;C3;DA;W0.25". Tags are case-insensitive, unknown tags are ignored, and an
        /// empty token throws.
        /// </summary>
        private DipHeader ParseTaggedDipHeader(string dipHeader)
        {
            var result = new DipHeader();
            var parts = dipHeader.Split(';');
            foreach (var part in parts)
            {
                var val = part.Substring(1);
                switch (char.ToUpperInvariant(part[0]))
                {
                    case 'R':
                        result.DiodeRow = int.Parse(val, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                        break;
                    case 'K':
                        result.FlowChannel = int.Parse(val, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                        break;
                    case 'C':
                        result.FlowCell = int.Parse(val, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                        break;
                    case 'D':
                        result.Spot = val;
                        break;
                    case 'W':
                        result.Time = float.Parse(val, NumberStyles.Float, NumberFormatInfo.InvariantInfo);
                        break;
                }
            }
            return result;
        }

        public DipHeader ParseDip(string dipHeader)
        {
            // The line is split at the first '=' only, so the data may itself contain '='; a line
            // without '=' throws when parts[1] is read.
            var parts = dipHeader.Split(new char[] { '=' }, 2);
            dipHeader = parts[0];
            _dipData = parts[1];

            // A header that starts with R, in either case, selects the tagged format.
            _isSolratoKFormat = dipHeader.StartsWith("R", StringComparison.InvariantCultureIgnoreCase);

            DipHeader result;
            if (_isSolratoKFormat)
            {
                result = ParseTaggedDipHeader(dipHeader);
            }
            else
            {
                result = ParseLegacyDipHeader(dipHeader);
            }
            return result;
        }

        public string[] GetDipData()
        {
            // Tagged data is separated by spaces, legacy data by ';'.
            var separator = _isSolratoKFormat ? ' ' : ';';
            return _dipData.Split(separator);
        }
    }
}
