/*
 * Runs a block of commands on the instrument in a background thread, one block at a time per
 * object. The text is downloaded to a temporary file and started with a sequence command, and the
 * ready handler gets the resulting exit code. Each wait ends when either the instrument link or
 * the callback link becomes ready. If the callback link is no longer busy while the instrument
 * link still is, the command is killed and the callback link's exit code is used.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Plugins;

namespace Solrato.Platform20.Control.MethodRun.DynamicCommands
{
	internal class ReplayEngineThread
	{
		private Thread? _thread;
		private readonly InstrumentLink? _instrumentLink;
		private readonly InstrumentLink? _callBackLink;

		public ReplayEngineThread(InstrumentLink useInstrumentLink, InstrumentLink callBackLink)
		{

			_instrumentLink = useInstrumentLink;
			_callBackLink = callBackLink;
		}

		public bool IsBusy
		{
			get
			{
				lock (this)
				{
					return _thread?.IsAlive ?? false;
				}
			}
		}

		public void Start(string commands, RunTimeErrorState errorState, bool fromAProg, int useTimeReferenceIndex, IStopwatch waitForRPointsTimer,
							   ReplayCommandsReady readyHandler, object? readyHandlerArgument)
		{
			lock (this)
			{
				if (IsBusy)
				{
					throw new Exceptions.MethodRunException(MethodRunExitCode.CallbackReplayThreadBusy);
				}
				_thread = new Thread(ReplayThreadProcedure)
				{
					IsBackground = true,
					Name = "CallbackReplayCommands" // debug only
				};
				_thread.Start(Tuple.Create(commands, errorState, fromAProg, useTimeReferenceIndex, waitForRPointsTimer, readyHandler, readyHandlerArgument));
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void ReplayThreadProcedure(object arguments)
		{
			try
			{
				var (commands, errorState, fromAProg, useTimeReferenceIndex, waitForRPointsTimer, readyHandler, readyHandlerArgument) = (Tuple<string, RunTimeErrorState, bool, int, IStopwatch, ReplayCommandsReady, object?>)arguments;
				// An error already in the shared state is passed to the handler without touching
				// the instrument.
				if (errorState.ExitCode.IsError) // should be handled before we get here!!
				{
					readyHandler(readyHandlerArgument, errorState.ExitCode);
					return;
				}

				_instrumentLink!.StartDownloadFileToInstrument(new StringReader(commands), Encoding.UTF8, "%TEMP%AddedCmds.tmp");
				var result = WaitForInstrument();
				if (!result.IsError)
				{
					if (fromAProg)
					{
						// When fromAProg is set, useTimeReferenceIndex goes into the -o option,
						// e.g. -o2 for index 2.
						_instrumentLink.StartCommand(string.Format(CultureInfo.InvariantCulture, "sequence -q -o{0} \"{1}\"", useTimeReferenceIndex, "%TEMP%AddedCmds.tmp"));
					}
					else
					{
						_instrumentLink.StartCommand("sequence -q %TEMP%AddedCmds.tmp");
					}
					
					result = WaitForInstrument();
				}
				// _thread is cleared before the handler runs, so IsBusy is false and the handler
				// can start the next block while this thread is still alive.
				lock (this)
				{
					_thread = null;
				}
				if (result.IsError)
				{
					errorState.ExitCode = result;
				}

				readyHandler(readyHandlerArgument, result);
			}
			catch (Exception exp)
			{
				LogManager.GetLogger(this).Error(exp);
			}
		}

		private ExitCode WaitForInstrument()
		{
			WaitHandle.WaitAny(new WaitHandle[] { _instrumentLink!.ReadyWaitHandle, _callBackLink!.ReadyWaitHandle });
			var exitCode = _instrumentLink.LastExitCode;
			if (!_callBackLink.IsBusy && _instrumentLink.IsBusy)
			{
				_instrumentLink.KillCommand();
				exitCode = _callBackLink.LastExitCode;
			}
			return exitCode;
		}
	}
}
