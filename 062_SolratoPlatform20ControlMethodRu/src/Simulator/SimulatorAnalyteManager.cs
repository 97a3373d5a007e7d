/*
 * Turns rack layout and per-position run metadata into a comma-separated analyte table for a
 * sensorgram simulator. The constructor creates one SimulatorAnalyteRack for the reagent station
 * and one for each rack in each tray, indexed by a position-name key. InitializePositionData must
 * run next: it routes every position's metadata through GetRackKey to its rack and row, then
 * finalizes ligand defaults. BuildAnalyteDataDefinitionForSimulator then writes a header, a
 * default row and the rows of racks that hold simulator data. Each value comes from a position
 * override, else its solution, else a built-in default, and per-flow-cell entries win over base
 * entries.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Solrato.Platform20.Control.MethodRun.Metadata;
using Solrato.Platform20.Control.MethodRun.RackHandling;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Positioning.RackPositions;
using System.Text.RegularExpressions;
using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.MethodRun.Simulator
{
    class SimulatorAnalyteManager : IPendingException
    {
        public bool UseHotel { get; private set; }

        private ILogger _logger;

        /// <summary>
        /// Case-insensitive lookup from a position key ("S", a rack position id, or "T{tray}{id}"
        /// when the hotel is used) to its rack; a duplicate key makes the constructor's Add throw.
        /// </summary>
        private readonly Dictionary<String, SimulatorAnalyteRack> _rackMap = 
            new Dictionary<string, SimulatorAnalyteRack>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Holds the same racks in creation order, which is the order their rows are written out.
        /// </summary>
        private readonly List<SimulatorAnalyteRack> _racks = new List<SimulatorAnalyteRack>();

        public int RackCount { get { return _racks.Count; } }
        private SimulatorLigands _ligands;
        public SimulatorLigands Ligands { get { return _ligands; } }
        public IEnumerable<SimulatorAnalyteRack> Racks { get { return _racks; } }
        public bool HasPositionsBeenInitialized { get; private set; }
        private SimulatorSolutionTable _solutionTable;
        public SimulatorSolutionTable SolutionTableExposedForUnitTests { get { return _solutionTable; } }

        public bool IsSimulatorDataDefined
        {
            get { return _racks.Any(r => r.IsSimulatorDataDefined); }
        }

        public SimulatorAnalyteManager(RackManager rackManager, int flowCellCount, SimulatorSolutionTable solutionTable)
        {
            UseHotel = rackManager.UseHotel;
            _logger = LogManager.GetLogger<SimulatorAnalyteManager>(this);

            MultiNeedle needles = rackManager.Needle;
            // The reagent station is keyed "S" and gets tray position 0, so it is written for
            // every tray.
            if (rackManager.ReagentStation != null)
            {
                SimulatorAnalyteRack rack = new SimulatorAnalyteRack(0, rackManager.ReagentStation, needles);
                _rackMap.Add("S", rack);
                _racks.Add(rack);
            }

            int trayPosition = 0;
            foreach (MethodRackTray tray in rackManager.Trays)
            {
                // With the hotel, the counter advances before the null check, so an empty tray
                // slot still uses up its number and later trays keep their slot number; without
                // the hotel every rack stays at tray 0.
                if (rackManager.UseHotel) trayPosition++;
                if (tray == null) continue;
                foreach (Rack rack in tray)
                {
                    if (rack == null) continue;
                    string rackKey = rackManager.UseHotel ? string.Format(
                        CultureInfo.InvariantCulture, "T{0}{1}", trayPosition, rack.RackPositionId) 
                        : rack.RackPositionId;
                SimulatorAnalyteRack simulatorRack = new SimulatorAnalyteRack(trayPosition, rack, needles);
                _rackMap.Add(rackKey, simulatorRack);
                _racks.Add(simulatorRack);
                   
                }
            }

            _ligands = new SimulatorLigands(needles.NumberOfNeedles, flowCellCount);
            _solutionTable = solutionTable;

        }

        /// <summary>
        /// Maps a position name to its _rackMap key. Any name starting with S maps to the reagent
        /// station, and a name starting with T keeps its first four characters. Any other name
        /// keeps its first two characters, prefixed "T1" when the hotel is used: "R2A1" gives "R2",
        /// or "T1R2" with the hotel. A name shorter than the kept length makes Substring throw.
        /// </summary>
        internal static string GetRackKey(bool useHotel, string positionName)
        {
            if (positionName.StartsWith("S", StringComparison.OrdinalIgnoreCase))
            {
                return "S";
            }
            if (positionName.StartsWith("T", StringComparison.OrdinalIgnoreCase))
            {
                return positionName.Substring(0, 4); // e.g., "T1MP";
            }
            string key = positionName.Substring(0, 2);
            if (useHotel)
            {
                return "T1" + key;
            }
            return key;
        }

        /// <summary>
        /// Strips a two-character tray prefix, so "T3R2A1" becomes "R2A1", the form the rack's row
        /// map is keyed by; other names are returned as given.
        /// </summary>
        internal static string GetPositionNameWithoutTrayId(string positionName)
        {
            if (positionName.StartsWith("T", StringComparison.OrdinalIgnoreCase))
            {
                return positionName.Substring(2);
            }
            return positionName;
        }

        internal void InitializePositionData(RackPositionsData positionsData)
        {
            foreach (RackPositionData positionData in positionsData.Positions.Values)
            {
                // Positions starting with B are skipped and never reach a rack.
                if (positionData.Position.StartsWith("B", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string key = GetRackKey(UseHotel, positionData.Position);
                SimulatorAnalyteRack analyteRack;
                // An unknown key is logged and then fails the run with an unsupported-position
                // error, leaving HasPositionsBeenInitialized false.
                if (!_rackMap.TryGetValue(key, out analyteRack))
                {
                    _logger.Error(string.Format(CultureInfo.InvariantCulture,
                        "Bad rack/plate position name: {0}", positionData.Position));
                    throw new InstrumentErrorException(
                        RunTimeError.Create(MethodRunExitCode.SimulatedSensorgramUnsupportedRackPositionName));
                }
                analyteRack.AddPositionData(
                    GetPositionNameWithoutTrayId(positionData.Position), positionData, _ligands, _solutionTable);
            }

            _ligands.InitializeAnyUninitializedFields(); // after we've figured out the primary ligand(s)
            HasPositionsBeenInitialized = true;
        }

        internal string BuildAnalyteDataDefinitionForSimulator(int trayPosition, double concScaleFactor)
        {
            // Returns null, not a header-only table, when no rack holds simulator data.
            if (!IsSimulatorDataDefined) return null;
            StringBuilder output = new StringBuilder(
                "Pos,Channel,Flowcell,Conc,ka,kd,RMax,RI,Regeneration\r\n");
            output.AppendFormat(CultureInfo.InvariantCulture, // a few reasonable values accross the board
                "Default,,,{0},{1},{2},{3},{4},No\r\n", 
                SimulatorAnalytePosition.DefaultConc, SimulatorAnalytePosition.DefaultKa, SimulatorAnalytePosition.DefaultKd,
                SimulatorAnalytePosition.DefaultRMax, SimulatorAnalytePosition.DefaultRi);

            foreach (SimulatorAnalyteRack rack in _racks)
            {
                // Tray 0 racks (the reagent station, and every rack when the hotel is off) are
                // written for any requested tray; hotel racks are written only for their own tray.
                if ((rack.TrayPosition == 0) || (rack.TrayPosition == trayPosition))
                {
                    output.Append(rack.BuildAnalyteDataDefinitionRows(_ligands, _solutionTable, concScaleFactor));
                }
            }
            return output.ToString();
        }

        /// <summary>
        /// Delegates to the solution table so errors it recorded surface through this manager;
        /// clear is passed through unchanged.
        /// </summary>
        public Exception GetPendingException(bool clear)
        {
            return _solutionTable.GetPendingException(clear);
        }
    }

    /// <summary>
    /// Holds one simulation parameter as an optional base value for all flow cells plus
    /// per-flow-cell overrides.
    /// </summary>
    class SimulatorAnalyteParameter
    {
        public double? BaseValue { get; set; }
        private readonly Dictionary<int, double> _values = new Dictionary<int, double>();
        /// <summary>
        /// Splits a name into a stem and an optional "Fc" plus digits suffix; the lazy stem lets
        /// "SimKaFc2" split into "SimKa" and "2", while "SimKa" alone is all stem.
        /// </summary>
        private static Regex _regex = 
            new Regex(@"^(\w+?)(Fc(\d+))?$", 
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Accepts an item only when its name's stem equals matchKey case-insensitively and the
        /// item holds a non-null number. With key "SimKa", "SimKaFc2" sets the flow cell 2 entry,
        /// "SimKa" sets the base value, and "SimKaX" is rejected because its stem is "SimKaX". A
        /// later match overwrites an earlier one.
        /// </summary>
        public bool AddIfMatch(string matchKey, MetadataItem data)
        {
            // Examples:
            //  <Category name="Ka" dataType="5">1e6</Category>
            //  <Category name="KaFc1" dataType="5">2e7</Category>

            if (!data.Name.StartsWith(matchKey, StringComparison.OrdinalIgnoreCase)) { return false; }

            Match match = _regex.Match(data.Name);
            if (!match.Success) { return false; }
            if (!match.Groups[1].Value.Equals(matchKey, StringComparison.OrdinalIgnoreCase)) { return false; }
            Group fcGroup = match.Groups[3];
            if (data.IsNull || (data.DataType != MetadataType.Number))
            {
                return false;
            }
            if (fcGroup.Success)
            {
                // A digit run too large for an int makes int.Parse throw OverflowException.
                int flowCell = int.Parse(fcGroup.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
                _values[flowCell] = data.NumericValue;
            }
            else
            {
                BaseValue = data.NumericValue;
            }
            return true;
        }

        /// <summary>
        /// Flow cell 0 or a negative number sets the base value instead of an override.
        /// </summary>
        public void AddForFlowCell(int flowCell, double value)
        {
            if (flowCell > 0) { _values[flowCell] = value; }
            else { BaseValue = value; }
        }

        /// <summary>
        /// Lookup order is the flow-cell entry, then the base value, then defaultValue: with base 5
        /// and entry {2: 7}, flow cell 2 gives 7 and flow cell 1 gives 5; with no base, flow cell 1
        /// gives defaultValue.
        /// </summary>
        public double GetValue(int flowCell, double defaultValue)
        {
            double value;
            if (_values.TryGetValue(flowCell, out value)) return value;
            return BaseValue ?? defaultValue;
        }

        /// <summary>
        /// A base value counts as defined for every flow cell.
        /// </summary>
        public bool IsDefined(int flowCell)
        {
            if (BaseValue.HasValue) return true;
            return _values.ContainsKey(flowCell);
        }
    }

    /// <summary>
    /// Simulator view of one rack position: solution, concentration and molecular weight from
    /// regular metadata, the five simulation parameters, and the logic that turns them into one
    /// output line per flow cell.
    /// </summary>
    class SimulatorAnalytePosition
    {
        public const double DefaultConc = 0.01;
        public const double DefaultKa = 100.0;
        public const double DefaultKd = 0.1;
        public const double DefaultRi = 100.0; // bulk refractive index
        public const double DefaultMw = 50000.0;
        public const double DefaultRMax = 3000.0;

        public SimulatorAnalyteRow Parent { get; set; }
        public int Needle { get; private set; }
        public string Name { get; set; }
        public string Solution { get; set; }
        public string ChannelOutputId { get; private set; }
        public double? Conc { get; set; }
        public double? Mw { get; set; }
        public SimulatorAnalyteParameter SimConc { get; private set; }
        public SimulatorAnalyteParameter Ka { get; private set; }
        public SimulatorAnalyteParameter Kd { get; private set; }
        public SimulatorAnalyteParameter RMax { get; private set; }
        public SimulatorAnalyteParameter Ri { get; private set; }

        /// <summary>
        /// Creates all five parameters up front, so later lookups never meet a null parameter.
        /// </summary>
        private SimulatorAnalytePosition()
        {
            SimConc = new SimulatorAnalyteParameter();
            Ka = new SimulatorAnalyteParameter();
            Kd = new SimulatorAnalyteParameter();
            RMax = new SimulatorAnalyteParameter();
            Ri = new SimulatorAnalyteParameter();
        }

        public SimulatorAnalytePosition(SimulatorAnalyteRow parent, string name, int needle)
            : this()
        {
            Parent = parent;
            Name = name;
            Needle = needle;
            ChannelOutputId = needle.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        public SimulatorAnalytePosition(SimulatorAnalyteRow parent, string name)
            : this()
        {
            // A position made without a needle counts as needle 1 for ligand lookup but writes an
            // empty channel column.
            Needle = 1;
            Name = name;
            ChannelOutputId = ""; // want empty spaces show up in output
            // keep reference to parent
            Parent = parent;
        }

        /// <summary>
        /// A numeric item is offered to each parameter in turn and the first whose key matches
        /// takes it; a non-numeric item, or one no parameter accepts (including a null number),
        /// fails the run.
        /// </summary>
        public void AssignSimulatorAnalyteData(MetadataItem dataItem)
        {
            if (dataItem.DataType != MetadataType.Number) throw new InstrumentErrorException(RunTimeError.Create(MethodRunExitCode.SimulatedSensorgramBadMetadataType));
            if (SimConc.AddIfMatch("SimConc", dataItem)) return;
            if (Ka.AddIfMatch("SimKa", dataItem)) return;
            if (Kd.AddIfMatch("SimKd", dataItem)) return;
            if (RMax.AddIfMatch("SimRMax", dataItem)) return;
            if (Ri.AddIfMatch("SimRi", dataItem)) return;
            throw new InstrumentErrorException(RunTimeError.Create(MethodRunExitCode.SimulatedSensorgramBadAnalyteDataName));
        }

        /// <summary>
        /// Solution is taken from TextValue whatever its type; Conc and MW need a non-null number;
        /// any other name returns false and leaves the position unchanged.
        /// </summary>
        public bool TryAssignRegularAnalyteData(MetadataItem dataItem)
        {
            // Only Conc, Solution, and MW are expected here (they don't begin with "Sim")
            if (dataItem.Name.Equals("Solution", StringComparison.OrdinalIgnoreCase))
            {
                Solution = dataItem.TextValue;
                return true;
            }

            if (dataItem.DataType != MetadataType.Number) return false;
            if (dataItem.IsNull) return false;

            if (dataItem.Name.Equals("Conc", StringComparison.OrdinalIgnoreCase))
            {
                Conc = dataItem.NumericValue;
            }
            else if (dataItem.Name.Equals("MW", StringComparison.OrdinalIgnoreCase))
            {
                Mw = dataItem.NumericValue;
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes "position,channel,flowcell," and then the resolved values.
        /// </summary>
        public string BuildAnalyteDataDefinitionForFlowcell(string positionOrBlank, SimulatorLigands ligands, 
            SimulatorSolutionTable solutionTable, int flowcell, double concScaleFactor)
        {
            StringBuilder output = new StringBuilder(positionOrBlank);
            output.AppendFormat(CultureInfo.InvariantCulture, ",{0},{1},",
                ChannelOutputId, flowcell);
            SimulatorSolution solution = solutionTable.GetKnownSolutionOrDefault(Solution);
            double mw = Mw ?? DefaultMw;
            // Only a given Conc is scaled; the default is used as is. For example, Conc 2 with
            // concScaleFactor 0.5 gives 1; a solution Conc for this flow cell then replaces it,
            // and a SimConc entry replaces that.
            double conc = Conc == null ? DefaultConc : (Conc.Value * concScaleFactor);
            conc = solution.Conc.GetValue(flowcell, conc); // solution can overwrite the Conc value
            double mySimConc = SimConc.GetValue(flowcell, conc);
            // Ka, Kd and Ri each resolve as position parameter, then solution parameter, then
            // class default.
            double ka = Ka.GetValue(flowcell, solution.Ka.GetValue(flowcell, SimulatorAnalytePosition.DefaultKa));
            double kd = Kd.GetValue(flowcell, solution.Kd.GetValue(flowcell, SimulatorAnalytePosition.DefaultKd));
            double myRI = Ri.GetValue(flowcell, solution.Ri.GetValue(flowcell, SimulatorAnalytePosition.DefaultRi));
            double myRMax;
            // RMax follows the same chain only when the position or the solution defines it;
            // otherwise it is derived from the ligand.
            if (RMax.IsDefined(flowcell) || solution.RMax.IsDefined(flowcell))
            {
                myRMax = RMax.GetValue(flowcell, solution.RMax.GetValue(flowcell, SimulatorAnalytePosition.DefaultRMax));
            }
            else // If there is no RMax, compute a reasonable one based on mw, ligand level, and stoichiometry
            {
                SimulatorLigand ligand = ligands.GetLigand(this.Needle, flowcell);
                // Example: Mw 50000 (the default) against a ligand NonzeroMw of 25000 gives stoich
                // 2, and a LigandLevel of 1000 gives RMax 2000; without a ligand level the lifted
                // product is null and RMax becomes 0.
                double stoich = mw / ligand.NonzeroMw;
                myRMax = (ligand.LigandLevel * stoich) ?? 0.0;
            }
            string regen = solution.IsRegeneration ? "Yes" : "No";
            uint colorEncoding = 0;
            if (!string.IsNullOrWhiteSpace(Solution))
            {
                // The signed case-insensitive hash of the solution name is reinterpreted bit for
                // bit as a uint, so names that differ only by case share a code; a blank solution
                // writes 0.
                colorEncoding = BitConverter.ToUInt32(BitConverter.GetBytes(StringComparer.OrdinalIgnoreCase.GetHashCode(Solution)), 0);
            }
            output.AppendFormat(CultureInfo.InvariantCulture,
                "{0:G8},{1:G8},{2:G8},{3:G8},{4:G8},{5},{6}", // concScale, ka, kd, RMax, RI, Regen, Solution-hash-code
                mySimConc, ka, kd, myRMax, myRI, regen, colorEncoding);
            return output.ToString();
        }

        public string BuildAnalyteDataDefinitionRows(string positionOrBlank, SimulatorLigands ligands,
            SimulatorSolutionTable solutionTable, double concScaleFactor)
        {
            StringBuilder output = new StringBuilder();
            // Writes one line per flow cell from 1 to MaxFlowcells; with no flow cells the result
            // is empty.
            for (int flowcell = 1; flowcell <= ligands.MaxFlowcells; flowcell++)
            {
                output.AppendLine(BuildAnalyteDataDefinitionForFlowcell(
                    positionOrBlank, ligands, solutionTable, flowcell, concScaleFactor));
                positionOrBlank = ""; // after the first line, empty position
            }
            return output.ToString();
        }
    }

    /// <summary>
    /// Simulator model of one rack: a row for each vial the needle block can start from, with
    /// positions for the vials the needles reach from it, plus a map from vial name to row.
    /// </summary>
    class SimulatorAnalyteRack
    {
        public int TrayPosition { get; private set; }
        public string Name { get; private set; }
        public int RowCount { get { return _rows.Count; } }

        private readonly Dictionary<string, SimulatorAnalyteRow> _rowMap = 
            new Dictionary<string, SimulatorAnalyteRow>(StringComparer.OrdinalIgnoreCase);

        private readonly List<SimulatorAnalyteRow> _rows = new List<SimulatorAnalyteRow>();

        public IEnumerable<SimulatorAnalyteRow> Rows { get { return _rows; } }

        public bool IsSimulatorDataDefined
        {
            get { return _rows.Any(r => r.IsSimulatorDataDefined); }
        }
        
        public SimulatorAnalyteRack(int trayPosition, Rack rack, MultiNeedle needles)
        {
            TrayPosition = trayPosition;
            // Reagent racks are named "S" to match the manager's key; others use the rack position
            // id, prefixed "T{tray}" for hotel trays.
            if (rack.RackType == RackType.Reagent)
            {
                Name = "S";
            }
            else
            {
                Name = trayPosition == 0 ? rack.RackPositionId : String.Format(
                    CultureInfo.InvariantCulture,"T{0}{1}", trayPosition, rack.RackPositionId);
            }
            // Only keep the vials that the needle block can reach as a row.
            var vials = rack.Vials
                .Where(vial => { Vial[] _; return rack.TryGetVialsAffectedByNeedles(vial.Name, needles, out _); });
            // Each reachable vial starts its own row. Rows from different starting vials can share
            // vials, and the indexer assignments below leave each vial mapped to the last row that
            // reached it.
            foreach (Vial firstVial in vials)
            {
                SimulatorAnalyteRow row = new SimulatorAnalyteRow(firstVial.NameInRack);
                _rows.Add(row);

                Vial[] vialsInRow;
                // Fails with ArgumentException when the row cannot be rebuilt from the vial's
                // NameInRack.
                if (!rack.TryGetVialsAffectedByNeedles(firstVial.NameInRack, needles, out vialsInRow))
                {
                    throw new ArgumentException(
                        "Invalid rack definition for the specified needle block. Bent needles detected");
                }
                // A reagent row whose needles all land in one vial gets a single position with no
                // column; otherwise each vial is added with a column number counting from 1 in the
                // order returned.
                if ((rack.RackType == RackType.Reagent) &&
                    vialsInRow.All(v => v == vialsInRow[0]))
                {
                    string positionWithTrayId = vialsInRow[0].NameInRack;
                    _rowMap[positionWithTrayId] = row;
                    row.AddPosition(positionWithTrayId);
                }
                else
                {
                    int columnCount = 1;
                    foreach (Vial vial in vialsInRow)
                    {
                        string positionWithTrayId = vial.NameInRack;
                        _rowMap[positionWithTrayId] = row;
                        row.AddPosition(positionWithTrayId, columnCount++);
                    }
                }
            }
        }

        public bool TryGetRow(string vialName, out SimulatorAnalyteRow returnedRow)
        {
            return _rowMap.TryGetValue(vialName, out returnedRow);
        }

        /// <summary>
        /// Looks up the row by the name without its tray prefix; a name that matches no vial fails
        /// the run with the same unsupported-position error the manager raises.
        /// </summary>
        public void AddPositionData(string positionNameWithoutTrayId, RackPositionData positionData, 
            SimulatorLigands ligands, SimulatorSolutionTable solutionTable)
        {
            SimulatorAnalyteRow row;
            if (TryGetRow(positionNameWithoutTrayId, out row))
            {
                row.AddData(positionNameWithoutTrayId, positionData, ligands, solutionTable);
            }
            else
            {
                throw new InstrumentErrorException(RunTimeError.Create(MethodRunExitCode.SimulatedSensorgramUnsupportedRackPositionName));
            }
        }

        public string BuildAnalyteDataDefinitionRows(SimulatorLigands ligands, 
            SimulatorSolutionTable solutionTable, double concScaleFactor)
        {
            StringBuilder output = new StringBuilder();
            foreach (SimulatorAnalyteRow row in _rows)
            {
                // Rows without simulator data are left out entirely.
                if (row.IsSimulatorDataDefined)
                {
                    output.Append(row.BuildAnalyteDataDefinitionRows(ligands, solutionTable, concScaleFactor));
                }
            }
            return output.ToString();
        }
    }
}
