/*
 * Runs the detector row search for one IFC type: it takes three arguments, builds a FlowCellFinder
 * from the report points of sensorgram curves in the run's last cycle, and compares its current
 * rows with the recalculated ones. Equal rows end the callback with a success line and a report
 * command. Different rows are written into the detection settings and the detector map is
 * reloaded. A command block is then appended that ends with "APROG findFlowCell" and the raised
 * iteration count. From the fifth iteration on, and on any failed check or exception, it exits
 * with an error code instead.
 */
using System;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
    internal class FlowCellFinderCallback : MethodCallbackBase
    {
        private readonly ICurrentState _currentState;
        private readonly IInstrument _instrument;

        public FlowCellFinderCallback(IInstrument instrument, ICurrentState currentState)
        {
            _instrument = instrument;
            _currentState = currentState;
        }

        /// <summary>
        /// Each callback gets a fresh object that shares the same instrument and state.
        /// </summary>
        public override MethodCallbackBase CreateInstance()
        {
            return new FlowCellFinderCallback(_instrument, _currentState);
        }

        public override async void Start(IInstrumentCallback callback, IRunService runService, Run runData, IMethodCallbackEventRaiser eventRaiser)
        {
            // The type is lowercased with the invariant culture, so any casing of "ifc114"
            // matches; every other type goes to the else branch and exits with code 59.
            if (_instrument.CurrentInstrument.Ifc.IfcType.ToLower(CultureInfo.InvariantCulture) == "ifc114")
            {
                // The arguments are, in order, the normalization solution position, the iteration
                // count and the experiment name.
                if (callback.Arguments.Count != 3)
                {
                    // Invalid arguments (only {0} for {1})
                    callback.ExitCommand(65100, 57);
                    return;
                }

                // Alias for the normalization position. NormFill solution consumption variable in dm.
                var normalizationSolutionPosition = callback.Arguments[0];

                int iteration;
                // A count that is not an integer exits with the same code 57 as a wrong number of
                // arguments.
                if (!int.TryParse(callback.Arguments[1], out iteration))
                {
                    callback.ExitCommand(65100, 57);
                    return;
                }
                var experimentName = callback.Arguments[2];

                // Iteration end condition
                if (iteration >= 5)
                {
                    // Could not find correct detector mask in {0} iterations
                    callback.ExitCommand(65100, 62);
                    return;
                }
                // The raised value is what goes into the appended APROG line. A call with 0 sends
                // 1, and a call with 4 sends 5. The next call with 5 then hits the limit check
                // above, so the rows are recalculated at most five times.
                iteration++;

                try
                {
                    // Search for the spots that differ from water response for each flowcell
                    var flowCellFinder = new FlowCellFinder(runData.Cycles.Last().Curves.Where(c => c.CurveType == CurveType.Sensorgram && c.ReportPoints != null).SelectMany(c => c.ReportPoints));

                    // The current rows are read before CalculateNewRows, and both come from the
                    // same report points in sorted row order.
                    var oldRows = flowCellFinder.GetCurrentRows();
                    // CalculateNewRows can end the callback through a failed check, which is why
                    // IsTerminating is tested below before either outcome is used.
                    var newRows = flowCellFinder.CalculateNewRows(callback);
                    var oldRowList = String.Join(",", oldRows);
                    // Rows are joined with commas, for example 3, 7 and 12 become "3,7,12"; this
                    // same text is used in the comparison and in the config command.
                    var newRowList = String.Join(",", newRows);

                    // The rows are compared as joined strings, so the same rows in the same order
                    // count as converged, unless a failed check has already ended the callback.
                    if (!callback.IsTerminating && oldRowList.Equals(newRowList, StringComparison.Ordinal))
                    {
                        // Converged: the appended commands record success in the run data and
                        // create the spot configuration report.
                        callback.ExitAndAppendMainMdlCommands("RunData FlowCellFinder$ Success" + "\n" +
                                                              "CALLBACK   CreateReport SpotConfiguration");
                        return;
                    }
                    if (!callback.IsTerminating)
                    {
                        // The new rows are awaited into all three row settings and the detector
                        // map is reloaded before the next iteration's commands are appended, so
                        // they run against the new rows.
                        await callback.StartMdlCommandsAsync("SHELL config [Detection]SweepMRows=" + newRowList + " CalibRows=" + newRowList + " SweepRows=" + newRowList + "\n" + "SHELL DetectorMap Load");
                        callback.ExitAndAppendMainMdlCommands("! Use rows: " + newRowList + "\n" +
                                                              "NormFill " + normalizationSolutionPosition + "\n" +
                                                              "Calib_Ad -c10" + "\n" +
                                                              "NormWash" + "\n" +
                                                              "LedSet D" + "\n" +
                                                              "NormFill " + normalizationSolutionPosition + "\n" +
                                                              "LedSet AC" + "\n" +
                                                              "NormWash" + "\n" +
                                                              "LedSet D" + "\n" +
                                                              "Wait 5" + "\n" +
                                                              "NormCheck" + "\n" +
                                                              "APROG findFlowCell " + iteration + "\n" +
                                                              "CALLBACK   CreateReport SpotConfiguration" + "\n" +
                                                              "Notify " + experimentName + ".Ready");
                    }
                }
                catch (Exception e)
                {
                    // Catches anything from the finder or the config command. This includes a null
                    // relative response, which Abs rejects, and a run with no cycles, which Last
                    // rejects. All of these exit with code 58.
                    LogManager.GetLogger<FlowCellFinderCallback>(this).Error(e);
                    callback.ExitCommand(65100, 58);
                }
            }
            else
            {
                callback.ExitCommand(65100, 59);
            }
        }
    }
}
