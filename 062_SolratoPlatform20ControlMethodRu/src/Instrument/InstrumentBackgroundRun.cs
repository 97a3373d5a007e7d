/*
 * Runs one instrument command over an InstrumentLink without blocking and reports the result
 * through callbacks. One Start overload hands each output line to a handler and the exit code to
 * another. The other collects all output and passes it with the exit code to a single callback.
 * Each Start replaces the handlers and the buffer left by the previous call.
 */
using System;
using System.Text;
using System.Windows.Threading;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;

namespace Solrato.Platform20.Control.MethodRun.Instrument
{
	public class InstrumentBackgroundRun : IInstrumentBackgroundRun
	{
		private Action<string> _outputHandler;
		private Action<ExitCode> _readyHandler;
		private ReadyCallbackHandler _extendedReadyHandler;

		private InstrumentLink _link;
		private StringBuilder _capturedData = new StringBuilder();

		public InstrumentBackgroundRun(InstrumentAddress address)
		{
			_link = new InstrumentLink(false);
			ConnectInstrumentLink(address);
		}

		public InstrumentBackgroundRun(InstrumentAddress address, Dispatcher useDispatcher)
		{
			_link = new InstrumentLink(useDispatcher);
			ConnectInstrumentLink(address);
		}

		private void ConnectInstrumentLink(InstrumentAddress address)
		{
			_link.Connect(address);
			_link.Output += OnOutput;
			_link.Ready += OnReady;
		}

		/// <summary>
		/// In per-line mode _capturedData is null, so nothing is collected. In collecting mode
		/// lines are joined with '\n', so "A" then "B" give "A\nB".
		/// </summary>
		private void OnOutput(object sender, OutputEventArgs e)
		{
			_outputHandler?.Invoke(e.Text);
			if (_capturedData != null)
			{
				if (_capturedData.Length > 0)
					_capturedData.Append('\n');
				_capturedData.Append(e.Text);
			}
		}

		private void OnReady(object sender, ReadyEventArgs e)
		{
			_readyHandler?.Invoke(e.ExitCode);
			_extendedReadyHandler?.Invoke(e.ExitCode, _capturedData?.ToString() ?? "");
		}

		private void CheckIfDisposed()
		{
			if (_link == null)
				throw new ObjectDisposedException("InstrumentBackgroundRun");
		}

		public void Start(string commandLine, Action<string> outputHandler, Action<ExitCode> readyHandler)
		{
			CheckIfDisposed();
			_extendedReadyHandler = null;
			_capturedData = null;
			_readyHandler = readyHandler;
			_outputHandler = outputHandler;
			try
			{
				_link.QueueCommand(commandLine);
			}
			catch (InstrumentCommunicationException exception)
			{
				// A queueing failure produces no Ready event, so the handler is called at once
				// with the exception's exit code.
				_readyHandler?.Invoke(exception.ExitCode);
			}
		}

		public void Start(string commandLine, ReadyCallbackHandler readyHandler)
		{
			CheckIfDisposed();
			_extendedReadyHandler = readyHandler;
			_capturedData = new StringBuilder();
			_readyHandler = null;
			_outputHandler = null;
			try
			{
				_link.QueueCommand(commandLine);
			}
			catch (InstrumentCommunicationException exception)
			{
				readyHandler(exception.ExitCode, "");
			}
		}

		/// <summary>
		/// Asks the link to abort the command and, if it is still busy, waits at most 5000 ms for
		/// it to report ready. It returns after that wait whether or not the command has ended.
		/// </summary>
		public void Kill()
		{
			CheckIfDisposed();
			_link.KillCommand();
			if (_link.IsBusy)
				_link.ReadyWaitHandle.WaitOne(5000);
		}

		/// <summary>
		/// Handlers are cleared and the events detached before the link is disposed, so no callback
		/// arrives afterwards. A second call finds _link null and returns.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposing)
			{
				return;
			}
			if (_link == null)
			{
				return;
			}
			_outputHandler = null;
			_readyHandler = null;
			_extendedReadyHandler = null;
			_link.Output -= OnOutput;
			_link.Ready -= OnReady;
			_link.Dispose();
			_link = null;
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
