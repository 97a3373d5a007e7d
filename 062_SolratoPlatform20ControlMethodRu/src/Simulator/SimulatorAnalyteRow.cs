/*
 * Collects the analyte positions of one rack row under the name of its leftmost position. AddData
 * routes each metadata item of a position. Items whose names start with SIM go to simulator data,
 * regular analyte fields go next, and anything else is tried as ligand metadata. Ligand metadata
 * is written into the ligand table at the position's needle. IsSimulatorDataDefined is raised by
 * any SIM item or by a solution the table knows. BuildAnalyteDataDefinitionRows joins the rows of
 * every position in insertion order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.MethodRun.Metadata;

namespace Solrato.Platform20.Control.MethodRun.Simulator
{
    internal class SimulatorAnalyteRow
    {
        /// <summary>
        /// Matches names such as "LigandMw", "LigandLevel" and "ligandlevelfc12". Group 1 gives the
        /// kind and group 3 the flowcell digits.
        /// </summary>
        private static readonly Regex _ligandRegex = new Regex(@"^Ligand(Mw|Level)(Fc(\d+))?$",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

        private readonly List<SimulatorAnalytePosition> _positions = new List<SimulatorAnalytePosition>();

        public SimulatorAnalyteRow(string leftMostPositionName)
        {
            LeftMostPositionName = leftMostPositionName;
        }

        public string LeftMostPositionName { get; private set; }

        public bool IsSimulatorDataDefined { get; set; }

        public IEnumerable<SimulatorAnalytePosition> Positions
        {
            get { return _positions; }
        }

        public void AddPosition(string positionName, int needle)
        {
            _positions.Add(new SimulatorAnalytePosition(this, positionName, needle));
        }

        public void AddPosition(string positionName)
        {
            _positions.Add(new SimulatorAnalytePosition(this, positionName));
        }

        /// <summary>
        /// The name is compared ignoring case; null comes back when no position matches.
        /// </summary>
        internal SimulatorAnalytePosition GetAnalytePosition(string positionNameWithoutTrayId)
        {
            return _positions.Find(
                delegate(SimulatorAnalytePosition p) { return p.Name.Equals(positionNameWithoutTrayId, StringComparison.OrdinalIgnoreCase); });
        }

        public void AddData(string positionNameWithoutTrayId, RackPositionData positionData, SimulatorLigands ligands, SimulatorSolutionTable solutionTable)
        {
            // The position must have been added first, because the loop dereferences the result
            // without a null check.
            SimulatorAnalytePosition analytePosition = GetAnalytePosition(positionNameWithoutTrayId);

            foreach (MetadataItem dataItem in positionData)
            {
                // The prefix test ignores case, so "simConc" also counts as simulator data.
                if (dataItem.Name.StartsWith("SIM", StringComparison.OrdinalIgnoreCase))
                {
                    IsSimulatorDataDefined = true;
                    analytePosition.AssignSimulatorAnalyteData(dataItem);
                    continue;
                }
                // Regular analyte data takes precedence, so only items it rejects are tried as
                // ligand metadata.
                if (analytePosition.TryAssignRegularAnalyteData(dataItem)) continue;
                TryExtractLigandInfo(dataItem, analytePosition.Needle, ligands);
            }

            // A solution named in the table marks the row as simulated even without any SIM items.
            if (solutionTable.IsKnownSolution(analytePosition.Solution))
            {
                IsSimulatorDataDefined = true;
            }
        }

        /// <summary>
        /// Returns false for names the pattern rejects. A matching name with a non-number type
        /// throws. The needle is used as the ligand channel.
        /// </summary>
        internal static bool TryExtractLigandInfo(MetadataItem dataItem, int needle, SimulatorLigands ligands)
        {
            Match ligandMatch = _ligandRegex.Match(dataItem.Name);
            if (!ligandMatch.Success) return false;

            if (dataItem.DataType != MetadataType.Number)
            {
                throw new InstrumentErrorException(RunTimeError.Create(MethodRunExitCode.SimulatedSensorgramBadLigandMetadataType));
            }

            const int ligandTypeMatchIndex = 1;
            bool isMw = ligandMatch.Groups[ligandTypeMatchIndex].Value.Equals("Mw", StringComparison.OrdinalIgnoreCase);

            const int flowcellMatchIndex = 3;
            Group flowcellGroup = ligandMatch.Groups[flowcellMatchIndex];
            if (flowcellGroup.Success)
            {
                // An explicit flowcell overwrites that ligand's value. GetLigand throws if the
                // needle or flowcell is out of range.
                int flowcell = int.Parse(flowcellGroup.Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                SimulatorLigand lig = ligands.GetLigand(needle, flowcell);
                if (isMw)
                {
                    lig.Mw = dataItem.NumericValue;
                }
                else
                {
                    lig.LigandLevel = dataItem.NumericValue;
                }
            }
            else
            {
                // Without an Fc suffix, every flowcell from 1 to MaxFlowcells that is still unset
                // gets the value. Example with 4 flowcells: given "LigandMwFc2=50000" and
                // "LigandMw=100000" in either order, Fc2 ends at 50000 and Fc1, Fc3 and Fc4 at
                // 100000.
                for (int flowcell = 1; flowcell <= ligands.MaxFlowcells; flowcell++)
                {
                    SimulatorLigand lig = ligands.GetLigand(needle, flowcell);
                    if (isMw)
                    {
                        if (lig.Mw.HasValue) continue;
                        lig.Mw = dataItem.NumericValue;
                        continue;
                    }
                    if (lig.LigandLevel.HasValue) continue;
                    lig.LigandLevel = dataItem.NumericValue;
                }
            }
            return true;
        }

        public string BuildAnalyteDataDefinitionRows(SimulatorLigands ligands, SimulatorSolutionTable solutionTable, double concScaleFactor)
        {
            var result = new System.Text.StringBuilder();
            string leftMostPositionName = LeftMostPositionName;
            foreach (SimulatorAnalytePosition position in _positions)
            {
                result.Append(position.BuildAnalyteDataDefinitionRows(leftMostPositionName, ligands, solutionTable, concScaleFactor));
                // Only the first position receives the row's leftmost name; every later one gets
                // an empty string.
                leftMostPositionName = "";
            }
            return result.ToString();
        }
    }
}
