/*
 * Describes one sampled curve built from a text packet stream. A begin packet gives its id, x
 * offset, x step and a name assembled from tags, and later data packets append y values whose x
 * positions follow from the point count. Instances sort by step, print-back info and creation
 * order, so exports can group curves that share x values. Series must be assigned before
 * AppendDataPacket is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms.DataVisualization.Charting;

namespace Solrato.InstrumentTerminal.Plot
{
    internal class CurveItem : IComparable<CurveItem> 
    {
        /// <summary>
        /// Shared counter that gives each instance a rising CreateOrder, used as the last
        /// tie-breaker in CompareTo.
        /// </summary>
        private static int _createOrderSource_st;

        public string Name { get; private set; }

        public int PacketId { get; private set; }

        public double OffsetX { get; private set; }

        public int OffsetXMillis { get; private set; }

        public double DeltaX { get; private set; }

        public int DeltaXMillis { get; private set; }

        public string PrintBackInfo { get; private set; }

        public int CreateOrder { get; private set; }

        public Series Series { get; set; }

        public CurveItem(int beginPacketId, int offsetXmillis, int deltaXmillis, string name, string printBackInfo)
        {
            this.Name = name;
            this.PacketId = beginPacketId;
            this.OffsetX = offsetXmillis / 1000.0;
            this.OffsetXMillis = offsetXmillis;
            this.DeltaX = deltaXmillis / 1000.0;
            this.DeltaXMillis = deltaXmillis;
            this.PrintBackInfo = printBackInfo;
            this.CreateOrder = _createOrderSource_st++;
        }

        /// <summary>
        /// If the name is free it is recorded and kept. Otherwise suffixes from (2) upward are
        /// tried. Example: with "Ch=3" and "Ch=3(2)" already used, the curve is renamed "Ch=3(3)".
        /// </summary>
        public string UpdateToUniqueName(Dictionary<string, string> usedNames)
        {
            if (!usedNames.ContainsKey(this.Name))
            {
                usedNames[this.Name] = this.Name;
            }
            else
            {
                var newIdx = 2;
                while (true)
                {
                    var name = this.Name + string.Format("({0})", newIdx);
                    if (!usedNames.ContainsKey(name))
                    {
                        this.Name = name;
                        usedNames[name] = name;

                        return name;
                    }
                    ++newIdx;
                }
            }
            return this.Name;
        }

        /// <summary>
        /// Expects "B&lt;id&gt;;" followed by tags separated by semicolons. Example:
        /// "B7;O500;S250;K3;P1" gives id 7, offset 0.5 s, step 0.25 s, name "Ch=3,1" and print-back
        /// info "1".
        /// </summary>
        public static CurveItem ParseBeginPacket(string beginPacket)
        {
            string AddTagToName(string tagId, string tagPrefix, string[] tags, StringBuilder name)
            {
                // A missing tag falls back to the bare tag letter, so Substring(1) yields an empty
                // value and nothing is added to the name.
                string val = (tags.FirstOrDefault(f => f.StartsWith(tagId, StringComparison.OrdinalIgnoreCase)) ?? tagId).Substring(1);
                if (!string.IsNullOrWhiteSpace(val))
                {
                    if (name.Length > 0)
                    {
                        name.Append(",");
                    }
                    name.Append(tagPrefix + val);
                }
                return val;
            }

            if (!beginPacket.StartsWith("B", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid begin packet: " + beginPacket);
            }
            // Splits only at the first semicolon; a packet with none leaves components[1] out of
            // range and throws.
            var components = beginPacket.Split(";".ToCharArray(), 2);
            int beginPacketId = Int32.Parse(components[0].Substring(1), NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
            var tagText = components[1];
            components = tagText.Split(";".ToCharArray());
            int offsetXmillis;
            // The offset defaults to 0 ms when no O tag is present or its value does not parse.
            if (!int.TryParse((components.FirstOrDefault(f => f.StartsWith("O", StringComparison.OrdinalIgnoreCase)) ?? "O0").Substring(1), NumberStyles.Number, NumberFormatInfo.InvariantInfo, out offsetXmillis))
            {
                offsetXmillis = 0;
            }
            int deltaXmillis;
            if (!int.TryParse((components.FirstOrDefault(f => f.StartsWith("S", StringComparison.OrdinalIgnoreCase)) ?? "S1000").Substring(1), NumberStyles.Number, NumberFormatInfo.InvariantInfo, out deltaXmillis))
            {
                deltaXmillis = 1000;
            }
            var name = new StringBuilder();
            AddTagToName("K", "Ch=", components, name);
            AddTagToName("C", "Fc=", components, name);
            AddTagToName("D", "Spot=", components, name);
            AddTagToName("R", "Row=", components, name);
            AddTagToName("X", "Pixel=", components, name);
            AddTagToName("W", "Time=", components, name);
            AddTagToName("T", "Tag=", components, name);
            // The P tag's value is added to the name with no prefix and is also returned as the
            // print-back info used for sorting.
            var printBackInfo = AddTagToName("P", "", components, name);
            // When no tag produced a name, the raw tag text becomes the name.
            if (name.Length == 0)
            {
                name.Append(tagText);
            }
            return new CurveItem(beginPacketId, offsetXmillis, deltaXmillis, name.ToString(), printBackInfo);
        }

        public static bool IsBeginPacket(string packet)
        {
            return packet.StartsWith("B", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Data packets look like "&lt;id&gt;;&lt;data&gt;". False is returned when there is no
        /// semicolon or the id is not an integer.
        /// </summary>
        public static bool TryGetPacketId(string packet, out int packetId, out string data)
        {
            var components = packet.Split(";".ToCharArray(), 2);
            packetId = 0;
            data = null;
            if (components.Length != 2) { return false; }
            if (!Int32.TryParse(components[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out packetId)) { return false; }
            data = components[1];
            return true;
        }

        /// <summary>
        /// Items are separated by spaces, and only the part before each item's first comma is
        /// parsed as y. Example: with OffsetX 0.5, DeltaX 0.25 and two existing points, the next x
        /// is 1.0. The method returns false at the first bad item, leaving items before it already
        /// added.
        /// </summary>
        public bool AppendDataPacket(string data)
        {
            foreach (var item in data.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
            {
                double yVal;
                if (!double.TryParse(item.Split(",".ToCharArray(), 2)[0], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out yVal))
                {
                    return false;
                }
                var xVal = this.OffsetX + this.Series.Points.Count * this.DeltaX;
                this.Series.Points.AddXY(xVal, yVal);
            }
            return true;
        }

        /// <summary>
        /// Orders by step first, so curves with equal DeltaXMillis sort next to each other. Ties
        /// are broken by print-back info, ignoring case, and then by creation order.
        /// </summary>
        public int CompareTo(CurveItem other)
        {
            int retVal = this.DeltaXMillis - other.DeltaXMillis;
            if (retVal == 0)
            {
                retVal = String.Compare(this.PrintBackInfo, other.PrintBackInfo, StringComparison.OrdinalIgnoreCase);
            }
            if (retVal == 0)
            {
                retVal = this.CreateOrder - other.CreateOrder;
            }
            return retVal;
        }
    }
}
