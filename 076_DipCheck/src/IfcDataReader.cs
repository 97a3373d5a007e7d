/*
 * Parses instrument description text into an IfcData object, line by line. Reading starts in
 * key=value mode for top-level properties, and each bracketed section header changes how the lines
 * after it are handled. Detector map lines become DetectionSpot entries, and dead-volume lines are
 * kept as raw strings. Once all lines are read, the spots are sorted before the data is returned.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace DipCheck
{
    public class IfcDataReader
    {
        public IfcDataReader()
        {
        }

        /// <summary>
        /// Accepts only invariant-culture integers that are zero or greater. For example, "-1", ""
        /// or "3.5" throws an exception whose message is the given description plus the offending
        /// line.
        /// </summary>
        private int SafeParseUint(string line, string text, string errorDescIfFailure)
        {
            if (int.TryParse(text, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out var result) && result >= 0)
            {
                return result;
            }

            throw new Exception(errorDescIfFailure + " in line: " + line);
        }
        private void ParseGenericData(IfcData ifc, string line)
        {
            // The line is split at the first '=' only, so a value may itself contain '='. Keys are
            // matched case-insensitively, but nothing is trimmed, so "IfcType = X" does not match.
            // Lines without '=' and unknown keys are silently ignored.
            var fields = line.Split(new[] { '=' }, 2);
            if (fields.Length != 2)
                return;
            var parameter = fields[0].ToUpperInvariant();
            var value = fields[1];
            switch (parameter)
            {
                case "IFCTYPE":
                    {
                        ifc.IfcType = value;
                        break;
                    }
                case "IFCMANUFACTURECODE":
                    {
                        ifc.ManufactureCode = value;
                        break;
                    }
                case "IFCCHANNELCOUNT":
                    {
                        ifc.ChannelCount = SafeParseUint(line, value, "InvalidIfcChannelCount");
                        break;
                    }
                case "IFCFLOWCELLCOUNT":
                    {
                        ifc.FlowCellCount = SafeParseUint(line, value, "InvalidIfcFlowCellCount");
                        break;
                    }
                case "IFCSPOTCOUNT":
                    {
                        ifc.SpotCount = SafeParseUint(line, value, "InvalidIfcSpotCount");
                        break;
                    }
            }
        }

        private void ParseDetectorMap(IfcData ifc, string line)
        {
            if (String.IsNullOrWhiteSpace(line))
                return;
            int diodeRow = 0;
            int channel = 0;
            int flowCell = 0;
            string spot = "";
            // Each ';'-separated field is a one-letter key followed by its value. For example,
            // "R2;K1;C3;DA" gives row 2, channel 1, flow cell 3 and spot "A". If a key is absent,
            // its default stays; if a key repeats, the last one wins.
            var fields = line.Split(';');
            foreach (var field in fields)
            {
                if (field.Length == 0)
                    continue;
                var key = char.ToUpperInvariant(field[0]);
                var value = field.Substring(1);
                switch (key)
                {
                    case 'R':
                        {
                            diodeRow = SafeParseUint(line, value, "InvalidDiodeRow");
                            break;
                        }
                    case 'K':
                        {
                            channel = SafeParseUint(line, value, "InvalidDetectorMapChannel");
                            break;
                        }
                    case 'C':
                        {
                            flowCell = SafeParseUint(line, value, "InvalidDetectorMapFlowCell");
                            break;
                        }
                    case 'D':
                        {
                            spot = value;
                            break;
                        }
                }
            }
            // A spot is added even when no field was recognised, in which case it holds all
            // defaults.
            ifc.Spots.Add(new DetectionSpot(diodeRow, channel, flowCell, spot));
        }

        private void ParseFlowCellDeadVolumes(IfcData ifc, string line)
        {
            if (String.IsNullOrWhiteSpace(line))
                return;
            ifc.DeadVolumes.Add(line);
        }

        private IfcData ReadInstrumentData(TextReader reader)
        {
            // Output parsing
            var ifcData = new IfcData();
            // Lines that come before any header are read as generic properties.
            Action<IfcData, string> parseLine = ParseGenericData;
            while (true)
            {
                var line = reader.ReadLine();

                if (line == null) // no more lines to read
                    break;

                line = line.Trim();

                if (line.StartsWith("["))
                    // Header line, determine how following lines shall be parsed
                {
                    if (line.Equals("[Detector Map]", StringComparison.OrdinalIgnoreCase))
                    {
                        parseLine = ParseDetectorMap;
                    }
                    else if (line.Equals("[Flow Cell Dead Volumes]", StringComparison.OrdinalIgnoreCase))
                    {
                        parseLine = ParseFlowCellDeadVolumes;
                    }
                    else
                    {
                        // An unrecognised header turns parsing off until a known header appears,
                        // and generic parsing is never restored after any header.
                        parseLine = null;
                    }
                }
                else if (parseLine != null)
                {
                    parseLine(ifcData, line);
                }
            }

            // Make sure DetectionSpots are sorted
            ifcData.Spots = ifcData.Spots.OrderBy(c => c.Channel).ThenBy(f => f.FlowCell).ThenBy(f => f.Spot).ToList();

            return ifcData;
        }

        public IfcData ReadInstrumentData(string output)
        {
            // The whole text is parsed in memory through a StringReader over the given string.
            return ReadInstrumentData(new StringReader(output));
        }
    }
}
