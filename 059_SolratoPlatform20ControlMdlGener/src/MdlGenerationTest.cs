/*
 * Builds an MDL method script from sub-method text blocks, and prepares rack contents that match
 * the positions those blocks name. Each MdlSubMethod splits its raw text into plain code lines,
 * "POS:" position rows and name=value variables. MdlMethod then joins every sub-method into one
 * script: an optional tray header, the code blocks, and a MAIN section. It fills $(name)
 * placeholders in a fixed order: position rows, then sub-method variables, then the method's input
 * variables. Any placeholder still unfilled after that raises MdlGenerationException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.MdlGeneration
{
    public class MdlGenerationException : Exception
    {
        public MdlGenerationException(string message) : base(message)
        {
        }
    }

    public class MdlMethod
    {
        /// <summary>
        /// Both racks may be null, which leaves out the DEFINE TRAYS block. The needle set is
        /// required, because CreateRackWithPositions passes it to every rack lookup.
        /// </summary>
        public MdlMethod(RackDefinition rack1, RackDefinition rack2, MultiNeedle needles)
        {
            SubMethods = new List<MdlSubMethod>();
            InputVariables = new List<MdlMethodVariable>();
            Rack1 = rack1;
            Rack2 = rack2;
            Needles = needles ?? throw new ArgumentNullException(nameof(needles));
        }

        public List<MdlSubMethod> SubMethods { get; private set; }

        public List<MdlMethodVariable> InputVariables { get; private set; }

        public RackDefinition Rack1 { get; set; }

        public RackDefinition Rack2 { get; set; }

        public MultiNeedle Needles { get; }

        /// <summary>
        /// Names are unique within InputVariables: adding a name that already exists overwrites its
        /// value, so the last call wins.
        /// </summary>
        public void AddInputVariable(string key, string value)
        {
            if (InputVariables.Exists(x => x.Name == key))
            {
                InputVariables.First(x => x.Name == key).Value = value;
            }
            else
            {
                InputVariables.Add(new MdlMethodVariable { Name = key, Value = value });
            }
        }

        public void CreateSubMethod(string name, string main, string definition)
        {
            SubMethods.Add(new MdlSubMethod(name, main, definition));
        }

        /// <summary>
        /// Input variables are applied last, to the whole script. They fill placeholders that the
        /// sub-methods left open, and also placeholders that earlier substituted values brought in.
        /// </summary>
        public string GenerateMethod(int instrumentBufferSetting)
        {
            var mdlLines = new StringBuilder();
            mdlLines.AppendLine("! Generated from Tool Driver");
            mdlLines.AppendLine("! Date: " + DateTime.Now);
            mdlLines.AppendLine("! Version: " + Assembly.GetExecutingAssembly().GetName().Version);

            // The tray header is written only if at least one rack is set and at least one
            // position row exists across all sub-methods.
            if (Rack1 != null || Rack2 != null)
            {
                var firstPosition = AllPositionRows().FirstOrDefault();
                if (firstPosition != null)
                {
                    var requiredTrayIndex = firstPosition.Position.TrayIndex;
                    // Every position row must use the same tray index as the first row. For
                    // example, rows on tray indexes 0 and 1 fail with the message "1, 2", which
                    // lists the trays 1-based.
                    if (AllPositionRows().Any(p => p.Position.TrayIndex != requiredTrayIndex))
                    {
                        var usedTrayPositions = AllPositionRows()
                            .Select(p => p.Position.TrayIndex + 1)
                            .Distinct()
                            .OrderBy(i => i);
                        var usedTrayPositionString = string.Join(", ", usedTrayPositions);
                        throw new MdlGenerationException("Multiple trays is not allowed in tool driver method. The following tray positions where used: " + usedTrayPositionString);
                    }

                    mdlLines.AppendLine("DEFINE TRAYS");
                    // The tray is written 1-based, followed by each rack's file name, or "None"
                    // for a missing rack. Tray index 0 gives " 1 ".
                    mdlLines.AppendFormat(CultureInfo.InvariantCulture, " {0} ", firstPosition.Position.TrayIndex + 1);
                    if (Rack1 != null)
                    {
                        mdlLines.Append(Rack1.FileNameWithoutExtension + " ");
                    }
                    else
                    {
                        mdlLines.Append("None ");
                    }

                    if (Rack2 != null)
                    {
                        mdlLines.Append(Rack2.FileNameWithoutExtension + " ");
                    }
                    else
                    {
                        mdlLines.Append("None ");
                    }

                    mdlLines.Append("\n");
                    mdlLines.AppendLine("END\n");
                }
            }

            foreach (var subMethod in SubMethods)
            {
                var subMethodLines = subMethod.AprogLines;

                // Position placeholders are filled before variables, so a variable named like a
                // position row never takes that placeholder.
                foreach (var position in subMethod.PositionRows)
                {
                    subMethodLines = subMethodLines.Replace("$(" + position.Name + ")", position.Position.ToString());
                }

                subMethodLines = ReplaceVariables(instrumentBufferSetting, subMethod, subMethodLines);
                mdlLines.AppendLine(subMethodLines);
            }

            mdlLines.AppendLine("MAIN");
            foreach (var subMethod in SubMethods)
            {
                var mainLines = subMethod.Mainlines;
                foreach (var position in subMethod.PositionRows)
                {
                    // A sub-method may have no main text. StringBuilder.AppendLine(null) then adds
                    // only a blank line.
                    if (mainLines != null)
                    {
                        mainLines = mainLines.Replace("$(" + position.Name + ")", position.Position.ToString());
                    }
                }

                if (mainLines != null)
                {
                    mainLines = ReplaceVariables(instrumentBufferSetting, subMethod, mainLines);
                }

                mdlLines.AppendLine(mainLines);
            }

            mdlLines.AppendLine("END");

            var mdlLinesString = mdlLines.ToString();
            foreach (var inputVariable in InputVariables)
            {
                mdlLinesString = mdlLinesString.Replace("$(" + inputVariable.Name + ")", inputVariable.Value);
            }

            // Only the first leftover placeholder is reported.
            if (mdlLinesString.Contains("$("))
            {
                var index = mdlLinesString.IndexOf("$(", StringComparison.InvariantCulture);
                // If no ")" follows the "$(", IndexOf returns -1, so length becomes -index and is
                // never positive. That case gets the generic message.
                var length = mdlLinesString.IndexOf(")", index, StringComparison.OrdinalIgnoreCase) - index + 1;
                if (length <= 0)
                {
                    throw new MdlGenerationException("Unknown variable substitution $( in MDL method.");
                }

                var varName = mdlLinesString.Substring(index, length);
                throw new MdlGenerationException("Unknown variable " + varName + " in MDL method.");
            }

            return mdlLinesString;
        }

        /// <summary>
        /// Applies one sub-method's variables to the given text. Buffer1 to Buffer4 are gated by
        /// the instrument's buffer count. With a setting of 2, Buffer1 and Buffer2 keep their text,
        /// with each literal two-character "\n" turned into a real newline, while Buffer3 and
        /// Buffer4 become empty. The result is written back into the variable's Value, so the
        /// stored variable keeps the converted or emptied text.
        /// </summary>
        private static string ReplaceVariables(int instrumentBufferSetting, MdlSubMethod mdlSubMethod, string mdlLines)
        {
            foreach (var var in mdlSubMethod.Variables)
            {
                switch (var.Name)
                {
                    case "Buffer1":
                        var.Value = instrumentBufferSetting >= 1 ? var.Value.Replace("\\n", Environment.NewLine) : string.Empty;
                        break;
                    case "Buffer2":
                        var.Value = instrumentBufferSetting >= 2 ? var.Value.Replace("\\n", Environment.NewLine) : string.Empty;
                        break;
                    case "Buffer3":
                        var.Value = instrumentBufferSetting >= 3 ? var.Value.Replace("\\n", Environment.NewLine) : string.Empty;
                        break;
                    case "Buffer4":
                        var.Value = instrumentBufferSetting >= 4 ? var.Value.Replace("\\n", Environment.NewLine) : string.Empty;
                        break;
                }

                mdlLines = mdlLines.Replace("$(" + var.Name + ")", var.Value);
            }

            return mdlLines;
        }

        /// <summary>
        /// The sequence is lazy, so every enumeration reflects the current sub-methods and their
        /// rows.
        /// </summary>
        public IEnumerable<MdlPositionRow> AllPositionRows()
        {
            return SubMethods.SelectMany(subMethod => subMethod.PositionRows);
        }

        public IEnumerable<MdlPositionRow> AllPositionRowsAt(HotelPosition position)
        {
            // A row matches on its own defining position, or when any of its vial positions has an
            // inject position whose hotel position equals the argument.
            return AllPositionRows().Where(row => row.Position == position || row.Positions.Any(pos => pos.InjectPosition?.HotelPosition == position));
        }

        /// <summary>
        /// Rack index 0 uses Rack1 and any other index uses Rack2. Rows without a position are
        /// mapped to -1 and so are skipped. Rows sharing a position are handled as one group, so
        /// their volumes add up into the same vials.
        /// </summary>
        public Rack CreateRackWithPositions(RackPosition rackPosition)
        {
            var rack = new Rack(rackPosition.Rack == 0 ? Rack1 : Rack2);
            foreach (var sortedRow in AllPositionRows().Where(row => (row.Position?.RackIndex ?? -1) == rackPosition.Rack).GroupBy(r => r.Position))
            {
                var totalVolume = sortedRow.Sum(r => r.Volume);
                // The vial list and the detailed row are indexed in step with each row's
                // Positions. Each row therefore needs at least as many positions as the rack
                // reports vials.
                var vials = rack.GetVialRow(sortedRow.Key.Position, Needles).Vials;
                var detailedRow = rack.GetHotelPositionRow(sortedRow.Key.Position, Needles, rackPosition);
                for (var index = 0; index < vials.Count; index++)
                {
                    var vial = vials[index];

                    // Update all rows for the vial to match the detected vial position
                    foreach (var row in sortedRow)
                    {
                        row.Positions[index].InjectPosition = (InjectPosition)detailedRow.Positions[index];
                    }

                    // The solution comes from the first row of the group, even when several rows
                    // share the position.
                    vial.VialContent = new PositioningVial(sortedRow.First().Positions[index].Solution, PositionRowType.SampleVial, Enumerable.Empty<PositioningVialVariable>(), true);
                    // Minimum volume is added only when something is drawn. For example, rows of
                    // 50 and 30 with a MinVolume of 100 give 180, and a total of 0 gives 0.
                    vial.Volume = totalVolume <= 0 ? 0 : vial.MinVolume + totalVolume;
                    vial.IsBooked = true;
                }
            }

            return rack;
        }
    }

    public class MdlMethodVariable
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    public class MdlPosition
    {
        public string Solution { get; set; }

        public int FlowCellNumber { get; set; }

        public InjectPosition InjectPosition { get; set; }
    }

    /// <summary>
    /// One row parses a single "POS:" line. Its segments are separated by ";" and may come in any
    /// order.
    /// </summary>
    public class MdlPositionRow
    {
        public MdlPositionRow(string positionDefinition)
            : this()
        {
            ParseDefinition(positionDefinition);
        }

        public MdlPositionRow()
        {
            Positions = new List<MdlPosition>();
            ContentType = string.Empty;
        }

        public List<MdlPosition> Positions { get; private set; }

        public string ContentType { get; set; }

        public HotelPosition Position { get; set; }

        public int Volume { get; set; }

        public string Name { get; set; }

        public int PositionId { get; set; }

        /// <summary>
        /// Takes the row's defining position, then casts each of the given row's positions by index
        /// to InjectPosition. The row must hold at least Positions.Count entries.
        /// </summary>
        public void SetPosition(HotelPositionRow row)
        {
            Position = row.DefiningPosition;

            for (var i = 0; i < Positions.Count; i++)
            {
                Positions[i].InjectPosition = (InjectPosition)row.Positions[i];
            }
        }

        private void ParseDefinition(string positionDefinition)
        {
            var segments = positionDefinition.Split(';');

            foreach (var segment in segments)
            {
                if (segment.StartsWith("POS:", StringComparison.OrdinalIgnoreCase))
                {
                    // The name is the text between the first ":" and the first "=", so the segment
                    // must contain "=" after the colon.
                    Name = segment.Substring(segment.IndexOf(':') + 1, segment.IndexOf('=') - segment.IndexOf(':') - 1);
                }
                else if (segment.StartsWith("Vol=", StringComparison.OrdinalIgnoreCase))
                {
                    Volume = int.Parse(segment.Substring(segment.IndexOf('=') + 1), CultureInfo.InvariantCulture);
                }
                else if (segment.StartsWith("Pos=", StringComparison.OrdinalIgnoreCase))
                {
                    Position = CreateHotelPosition(segment.Substring(segment.IndexOf('=') + 1));
                }
                else if (segment.StartsWith("ContentType=", StringComparison.OrdinalIgnoreCase))
                {
                    ContentType = segment.Substring(segment.IndexOf('=') + 1);
                }
                else if (segment.StartsWith("Content=", StringComparison.OrdinalIgnoreCase))
                {
                    int flowCellNo = 1;
                    // Only the text between the first and second "=" is used. Each comma-separated
                    // solution gets the next flow cell number, starting at 1: "A,B" gives A on
                    // cell 1 and B on cell 2.
                    foreach (var solution in segment.Split('=')[1].Split(','))
                    {
                        Positions.Add(new MdlPosition { Solution = solution, FlowCellNumber = flowCellNo });
                        flowCellNo++;
                    }
                }
            }
        }

        /// <summary>
        /// Reads one digit after the first "T" as the tray and one digit after the first "R" as the
        /// rack, both made 0-based. The rest is the column letter and row number. "T1R2A3" gives
        /// tray 0, rack 1, column 0, row 2.
        /// </summary>
        private static HotelPosition CreateHotelPosition(string position)
        {
            var tray = int.Parse(position.Substring(position.IndexOf("T", StringComparison.Ordinal) + 1, 1), CultureInfo.InvariantCulture) - 1;
            var rack = int.Parse(position.Substring(position.IndexOf("R", StringComparison.Ordinal) + 1, 1), CultureInfo.InvariantCulture) - 1;
            var posDescription = position.Substring(position.IndexOf("R", StringComparison.Ordinal) + 2);
            var col = ParseColumn(posDescription);
            var row = ParseRow(posDescription);
            return new HotelPosition(tray, rack, row, col);
        }

        /// <summary>
        /// The first character is the column letter, so parsing starts at index 1. A non-numeric
        /// row returns -1 rather than throwing.
        /// </summary>
        private static int ParseRow(string position)
        {
            int val;
            if (!int.TryParse(position.Substring(1), out val))
            {
                return -1;
            }

            return val - 1;
        }

        public static int ParseColumn(string position)
        {
            if (position == null)
            {
                throw new ArgumentNullException(nameof(position));
            }

            // Letters A to P map to 0 to 15, in either case. Any other first character gives -1.
            return "ABCDEFGHIJKLMNOP".IndexOf(position.ToUpperInvariant()[0]);
        }
    }

    public class MdlSubMethod
    {
        /// <summary>
        /// Each line is trimmed and then sorted into one of three kinds. Lines starting with "POS:"
        /// become position rows. A line with "=" whose left side has no space or tab becomes a
        /// variable: "Flow=10" is a variable, while "MOVE X = 5" stays as code. All other lines are
        /// kept as code text.
        /// </summary>
        public MdlSubMethod(string name, string main, string aprogLines)
        {
            PositionRows = new List<MdlPositionRow>();
            Variables = new List<MdlMethodVariable>();

            Name = name;
            Mainlines = main;
            if (string.IsNullOrEmpty(aprogLines))
            {
                AprogLines = string.Empty;
                return;
            }

            var mdlLines = new StringBuilder();
            foreach (var lineRaw in aprogLines.Split(Convert.ToChar("\n", CultureInfo.InvariantCulture)).Select(x => x.Trim()))
            {
                if (lineRaw.StartsWith("POS:", StringComparison.Ordinal))
                {
                    PositionRows.Add(new MdlPositionRow(lineRaw));
                }
                else
                {
                    if (lineRaw.Contains("="))
                    {
                        var lineShortcutParam = lineRaw.Split('=');
                        if (!lineShortcutParam[0].Trim().Contains(" ") && !lineShortcutParam[0].Trim().Contains("\t"))
                        {
                            // Only the text between the first and second "=" becomes the value.
                            // Repeating a name overwrites its earlier value.
                            AddVariable(lineShortcutParam[0].Trim(), lineShortcutParam[1]);
                            continue;
                        }
                    }

                    mdlLines.AppendLine(lineRaw);
                }
            }

            AprogLines = mdlLines.ToString();
        }

        public string Mainlines { get; set; }

        public string Name { get; set; }

        public string AprogLines { get; set; }

        public List<MdlMethodVariable> Variables { get; private set; }

        public List<MdlPositionRow> PositionRows { get; private set; }

        private void AddVariable(string key, string value)
        {
            if (Variables.Exists(x => x.Name == key))
            {
                Variables.First(x => x.Name == key).Value = value;
            }
            else
            {
                Variables.Add(new MdlMethodVariable { Name = key, Value = value });
            }
        }
    }
}
