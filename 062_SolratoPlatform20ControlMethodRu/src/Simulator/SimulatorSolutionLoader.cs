/*
 * Parses the cells of one solution-table row into a SimulatorSolution. LoadFlowCell must run
 * first, because its result is the flowcell that the parameter loaders file their values under.
 * Blank parameter cells are skipped. Bad values throw ApplicationException with a message that the
 * table prefixes with a line number.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun.Simulator
{
    internal static class SimulatorSolutionLoader
    {
        /// <summary>
        /// A blank cell means flowcell 0; otherwise the value must be an integer from 0 to 16.
        /// Example: "3" records flowcell 3 and returns it.
        /// </summary>
        internal static int LoadFlowCell(SimulatorSolution s, string fcText)
        {
            int flowCell = 0;
            if (!string.IsNullOrWhiteSpace(fcText))
            {
                if (!int.TryParse(fcText,
                    NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out flowCell) ||
                    flowCell < 0 || flowCell > 16)
                {
                    throw new ApplicationException("Invalid flowcell: " + fcText);
                }
            }
            // Duplicates are checked per solution, so two rows of one solution with blank Fc cells
            // both map to 0 and the second throws.
            if (s.flowCells.Contains(flowCell))
            {
                throw new ApplicationException(string.Format("Flowcell {0} is already defined for solution: {1}", flowCell, s.Solution));
            }
            s.flowCells.Add(flowCell);
            return flowCell;
        }

        public static void LoadConc(SimulatorSolution s, string concText, int flowCell)
        {
            // Concentration must be non-negative, while ka, kd, RMax and RI accept any number,
            // negatives included. All use invariant Float style, so "1e-9" parses and "1,5" does
            // not.
            if (string.IsNullOrWhiteSpace(concText)) return;
            double conc;
            if (!double.TryParse(concText,
                NumberStyles.Float, NumberFormatInfo.InvariantInfo, out conc) ||
                conc < 0)
            {
                throw new ApplicationException("Invalid concentration: " + concText);
            }
            s.Conc.AddForFlowCell(flowCell, conc);
        }

        public static void LoadKa(SimulatorSolution s, string text, int flowCell)
        {
            if (string.IsNullOrWhiteSpace(text)) return;
            double val;
            if (!double.TryParse(text,
                NumberStyles.Float, NumberFormatInfo.InvariantInfo, out val))
            {
                throw new ApplicationException("Invalid ka: " + text);
            }
            s.Ka.AddForFlowCell(flowCell, val);
        }

        public static void LoadKd(SimulatorSolution s, string text, int flowCell)
        {
            if (string.IsNullOrWhiteSpace(text)) return;
            double val;
            if (!double.TryParse(text,
                NumberStyles.Float, NumberFormatInfo.InvariantInfo, out val))
            {
                throw new ApplicationException("Invalid kd: " + text);
            }
            s.Kd.AddForFlowCell(flowCell, val);
        }

        public static void LoadRMax(SimulatorSolution s, string text, int flowCell)
        {
            if (string.IsNullOrWhiteSpace(text)) return;
            double val;
            if (!double.TryParse(text,
                NumberStyles.Float, NumberFormatInfo.InvariantInfo, out val))
            {
                throw new ApplicationException("Invalid RMax: " + text);
            }
            s.RMax.AddForFlowCell(flowCell, val);
        }

        public static void LoadRi(SimulatorSolution s, string text, int flowCell)
        {
            if (string.IsNullOrWhiteSpace(text)) return;
            double val;
            if (!double.TryParse(text,
                NumberStyles.Float, NumberFormatInfo.InvariantInfo, out val))
            {
                throw new ApplicationException("Invalid RI: " + text);
            }
            s.Ri.AddForFlowCell(flowCell, val);
        }

        public static void LoadRegeneration(SimulatorSolution s, string text, int flowCell)
        {
            if (string.IsNullOrWhiteSpace(text)) return;
            // Only the first character counts, ignoring case: "Yes", "true" and "1", and also
            // "10", set regeneration.
            if (text.StartsWith("y", StringComparison.OrdinalIgnoreCase) ||
                text.StartsWith("t", StringComparison.OrdinalIgnoreCase) ||
                text.StartsWith("1", StringComparison.OrdinalIgnoreCase))
            {
                s.IsRegeneration = true;
                return;
            }
            if (text.StartsWith("n", StringComparison.OrdinalIgnoreCase) ||
                text.StartsWith("f", StringComparison.OrdinalIgnoreCase) ||
                text.StartsWith("0", StringComparison.OrdinalIgnoreCase))
            {
                // Once a row of the solution has said yes, a later no throws. A no followed by a
                // yes is allowed and ends as true.
                if (s.IsRegeneration)
                {
                    throw new ApplicationException("Cannot have different regeneration setting in different channels for solution: " + s.Solution);
                }
                s.IsRegeneration = false;
                return;
            }
            // A cell starting with any other character throws.
            throw new ApplicationException("Invalid regeneration setting: '" + text + "', supported values are: Yes, No, True, False, 1 and 0");
        }
    }
}
