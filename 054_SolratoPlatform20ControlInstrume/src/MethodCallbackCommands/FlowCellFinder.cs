using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
    /// <summary>
    /// Finds the detector rows of each flow cell from the report points of one cycle and works out
    /// corrected rows from the spots' responses against water.
    /// </summary>
    public class FlowCellFinder
    {
        private readonly List<ReportPoint> _reportPoints;

        public FlowCellFinder(IEnumerable<ReportPoint> reportPoints)
        {
            // The points are copied once into a list so later lookups do not enumerate the source
            // again.
            _reportPoints = reportPoints.ToList();
        }

        /// <summary>
        /// Returns null when no point matches; names are compared ignoring case.
        /// </summary>
        private ReportPoint GetReportPoint(int channel, int flowCell, string name)
        {
            return _reportPoints.FirstOrDefault(r => r.Curve.Spot.FlowChannel == channel && r.Curve.Spot.FlowCell == flowCell && r.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        private ReportPoint GetReportPoint(short row, string name)
        {
            return _reportPoints.FirstOrDefault(r => r.Curve.DiodeRow == row && r.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Rows are distinct and sorted ascending, so list position 0 maps to flow cell 1, position
        /// 1 to flow cell 2, and so on.
        /// </summary>
        public List<short> GetCurrentRows()
        {
            // OfType<short> drops points whose curve has no diode row.
            var currentRows = _reportPoints.Select(r => r.Curve.DiodeRow).OfType<short>().Distinct().ToList();
            currentRows.Sort();
            return currentRows;
        }

        /// <summary>
        /// A null response throws rather than being treated as zero.
        /// </summary>
        private double Abs(double? value)
        {
            if (value == null) throw new ArgumentNullException("value");
            return Math.Abs(value.Value);
        }

        /// <summary>
        /// A failed check calls ExitCommand and returns the row unchanged, so no later check runs
        /// and no row is calculated after an exit was requested.
        /// </summary>
        private short ComputeNewRowIfc114(short row, int flowCellIndex, IInstrumentCallback callback)
        {
            var water1RespPoint = GetReportPoint(row, "Water1");
            var water2RespPoint = GetReportPoint(row, "Water2");

            // Check that water response is not too small
            if (Abs(water1RespPoint.RelativeResponse) < 100)
            {
                // Error: Response ({0}) for {1} too small 
                callback.ExitCommand(65100, 63);
                return row;
            }
            if (Abs(water2RespPoint.RelativeResponse) < 100)
            {
                // Error: Response ({0}) for {1} too small 
                callback.ExitCommand(65100, 64);
                return row;
            }

            // Check that the water responses are similar
            if (Abs(water1RespPoint.RelativeResponse - water2RespPoint.RelativeResponse) > 100)
            {
                // Responses for the two water phase spots differ too much from each other. Response1: {0}, Response2: {1}, Difference: {2}
                callback.ExitCommand(65100, 60);
                return row;
            }

            // A missing "FlowCellN" point gives null here and the next line throws
            // NullReferenceException.
            var frrp = GetReportPoint(row, "FlowCell" + (flowCellIndex));
            if (Abs(frrp.RelativeResponse - water2RespPoint.RelativeResponse) < 100)
            {
                // Neither flow cell spotted has a difference in response value to water that exceeds 100 RU.
                callback.ExitCommand(65100, 61);
                return row;
            }

            // Ratio of the flow cell response to the mean water response, minus 0.5. Example:
            // response 600 with waters 1000 and 1000 gives 0.6 - 0.5 = 0.1.
            var responseDividedByWaterResponse = (frrp.RelativeResponse) / ((water1RespPoint.RelativeResponse + water2RespPoint.RelativeResponse) / 2) - 0.5;

            // Within 0.05 of the target the row is kept as it is.
            if (Abs(responseDividedByWaterResponse) < 0.05)
            {
                return row;
            }

            if (responseDividedByWaterResponse == null)
            {
                throw new ArgumentNullException("responseDividedByWaterResponse");
            }

            // Odd flow cells move the row up and even ones move it down by the same step count.
            // Example: 0.1 / 0.08643 rounds to 1 row.
            switch (flowCellIndex)
            {
                case 1:
                case 3:
                case 5:
                    row += (short)Math.Round(responseDividedByWaterResponse.Value / 0.08643); // 0.08643 == detectorScaleRowWaterRU / detectorScaleRU == 0.03267 / 0.3781
                    break;
                default:
                    // even flowCells
                    row -= (short)Math.Round(responseDividedByWaterResponse.Value / 0.08643); // 0.08643 == detectorScaleRowWaterRU / detectorScaleRU == 0.03267 / 0.3781
                    break;
            }
            return row;
        }

        /// <summary>
        /// Flow cell indexes are 1-based and follow the sorted row order from GetCurrentRows. Once a
        /// check has ended the callback, no further flow cell is worked out.
        /// </summary>
        public List<short> CalculateNewRows(IInstrumentCallback callback)
        {
            var newRows = new List<short>();
            var oldRows = GetCurrentRows();
            for (var i = 1; i <= oldRows.Count && !callback.IsTerminating; i++)
            {
                newRows.Add(ComputeNewRowIfc114(oldRows[i - 1], i, callback));
            }
            return newRows;
        }
    }
}
