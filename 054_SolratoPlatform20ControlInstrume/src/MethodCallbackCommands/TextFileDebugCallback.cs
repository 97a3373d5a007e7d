/*
 * Runs a debug script from a text file as instrument commands, taking exactly one argument, the
 * file path. Ordinary lines collect into a command batch. #END sends the batch and starts a new
 * one, #APPEND hands the batch to the main command list and stops, #DELAY waits some seconds, and
 * a report point directive checks that the named point exists in the last cycle. Whatever remains
 * at the end of the file is sent. Unless the script stopped early, the callback is then told to
 * exit.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.DAL.Entity.Models;
using System.Globalization;
using System.Threading.Tasks;
using System.Linq;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
    internal class TextFileDebugCallback : MethodCallbackBase
    {
        #region Overrides of MethodCallbackBase

        public override MethodCallbackBase CreateInstance()
		{
			return new TextFileDebugCallback();
		}

        /// <summary>
        /// Starts the method callback. Override is to not throw empty implementation and not call any
        /// method but just have this one, where the actual execution is implemented.
        /// </summary>
        public override async void Start(IInstrumentCallback callback,
            DAL.Data.Service.IRunService runService, Run runData, IMethodCallbackEventRaiser eventRaiser)
        {
            // A wrong argument count and a missing file each exit with their own code, and the
            // script is not run.
            if (callback.Arguments.Count != 1)
            {
                callback.ExitCommand(65100, (uint) InstrumentManagerExitCode.CallbackTextFileArgumentCount);
                return;
            }

            string filename = callback.Arguments[0];
            if (!File.Exists(filename))
            {
                callback.ExitCommand(65100, (uint) InstrumentManagerExitCode.CallbackTextFileNotFound);
                return;
            }

            try
            {
                // Matches #RP, #RPoint or #ReportPoint, an optional channel:flowcell pair and a
                // name. E.g. "#RP 2:3 Kd" gives channel 2, flow cell 3, name Kd, and "#RP Kd"
                // defaults both numbers to 1.
                var rpointRegex = new Regex(@"#(RP|RPoint|ReportPoint)\s+((?<ch>\d+):(?<fc>\d+)\s+)?(?<name>\S+)",
                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
                var commands = new StringBuilder();
                foreach (var line in File.ReadAllLines(filename, Encoding.GetEncoding(1252)))
                {
                    var rpointMatch = rpointRegex.Match(line);
                    if (rpointMatch.Success)
                    {
                        var rpoint = rpointMatch.Groups["name"].Value;
                        var c = rpointMatch.Groups["ch"];
                        var channel = c.Success
                                ? int.Parse(c.Value, NumberStyles.Integer, CultureInfo.InvariantCulture)
                                : 1;
                        c = rpointMatch.Groups["fc"];
                        var flowCell = c.Success
                                ? int.Parse(c.Value, NumberStyles.Integer, CultureInfo.InvariantCulture)
                                : 1;

                        // A found report point just moves on, and the directive line is not added
                        // as a command. A missing point exits with an error code, and the rest of
                        // the file is not run.
                        if (TryAccessRPoint(runData, rpoint, channel, flowCell)) continue;
                        callback.ExitCommand(65100, (uint)InstrumentManagerExitCode.CallbackTextFileRPointAccess);
                        return;
                    }
                    // These checks match prefixes only, so any line starting with #END ends a
                    // batch.
                    if (line.StartsWith("#END", StringComparison.OrdinalIgnoreCase))
                    {
                        // The batch is awaited before it is cleared, so it has started before the
                        // next line is read.
                        await callback.StartMdlCommandsAsync(commands.ToString());
                        commands.Clear();
                        continue;
                    }
                    if (line.StartsWith("#APPEND", StringComparison.OrdinalIgnoreCase))
                    {
                        // Returns before the final ExitCommand, because the batch goes to
                        // ExitAndAppendMainMdlCommands instead.
                        callback.ExitAndAppendMainMdlCommands(commands.ToString());
                        return;
                    }
                    if (line.StartsWith("#DELAY ", StringComparison.OrdinalIgnoreCase))
                    {
                        // Substring(6) keeps the space after #DELAY, which float parsing allows;
                        // e.g. "#DELAY 2.5" waits 2.5 seconds. An unparsable value throws and is
                        // logged below.
                        await Task.Delay(TimeSpan.FromSeconds(
                                double.Parse(line.Substring(6), NumberStyles.Float, CultureInfo.InvariantCulture)));
                        continue;
                    }
                    commands.AppendLine(line);
                }
                await callback.StartMdlCommandsAsync(commands.ToString());
            }
            catch (Exception e)
            {
                // After logging, execution still reaches the ExitCommand call below.
                LogManager.GetLogger<TextFileDebugCallback>(this).Error(e);
            }

            // Call ExitCommand to return to the calling callback.
            callback.ExitCommand(HowToExit.ExitCommand);
        }

        /// <summary>
        /// Uses the last cycle in the run's list and the first curve whose spot has the given flow
        /// channel and flow cell, then searches its report points by name ignoring case. Either
        /// failure is logged and returns false.
        /// </summary>
        private bool TryAccessRPoint(Run runData, string name, int ch, int fc)
        {
            var rpoints = runData.Cycles.LastOrDefault()?.Curves
                .FirstOrDefault(c => c.Spot.FlowChannel == ch && c.Spot.FlowCell == fc)?.ReportPoints;
            if (rpoints == null)
            {
                LogManager.GetLogger<TextFileDebugCallback>(this)
                    .Error(FormattableString.Invariant($"RPOINT: Failed to access FlowChannel: {ch}, FlowCell: {fc}, looking for rpoint: {name}"));
                return false;
            }
            if (rpoints.FirstOrDefault(r => r.Name.Equals(name, StringComparison.OrdinalIgnoreCase)) == null)
            {
                LogManager.GetLogger<TextFileDebugCallback>(this)
                    .Error(FormattableString.Invariant($"RPOINT: Failed to access rpoint: {name} in FlowChannel: {ch}, FlowCell: {fc}"));
                return false;
            }
            return true;
        }

        #endregion
    }
}
