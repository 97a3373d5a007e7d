/*
 * Copies a text file from the instrument into a local temporary file, reads it back as UTF-16 text
 * and passes it with the exit code to a callback. _tempFile also marks an upload as busy. It
 * exists from the start of an upload until OnReady or Dispose removes it, and a second start
 * during that time is refused.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.Deployment;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Control.MethodRun.Instrument
{
	public sealed class InstrumentBackgroundUploader : IInstrumentBackgroundUploader
	{
		internal delegate string ReadFileDelegate(string fileName);

		private ILogger _logger;
		private ReadyCallbackHandler _readyHandler;
		private InstrumentLink _link;
		private TempFile _tempFile;
		private readonly ReadFileDelegate _readFileDelegate;

		public InstrumentBackgroundUploader(InstrumentAddress address)
		{
			_link = new InstrumentLink(false);
			_readFileDelegate = ReadFile;
			ConnectInstrumentLink(address);
		}

		/// <summary>
		/// Chains to the public constructor, which sets ReadFile as the reader, and then replaces
		/// that reader with the one supplied.
		/// </summary>
		internal InstrumentBackgroundUploader(InstrumentAddress address, ReadFileDelegate readFileDelegate)
			: this(address)
		{
			_readFileDelegate = readFileDelegate;
		}

		private void ConnectInstrumentLink(InstrumentAddress address)
		{
			_logger = LogManager.GetLogger(this);
			_link.Connect(address);
			_link.Ready += OnReady;
		}

		private void CheckIfDisposed()
		{
			if (_link == null)
				throw new ObjectDisposedException("InstrumentBackgroundUploader");
		}

		private string ReadFile(string fileName)
		{
			return File.ReadAllText(fileName, Encoding.Unicode);
		}

		public void StartUploadTextFileFromInstrument(string instrumentFileName, ReadyCallbackHandler readyHandler)
		{
			CheckIfDisposed();

			// A temp file that still exists means an earlier upload has not yet reported ready.
			if (_tempFile != null)
				throw new InstrumentErrorException(RunTimeError.Create(MethodRunExitCode.FileUploadIsBusy));

			_tempFile = new TempFile("~BelvitraMrm");
			_readyHandler = readyHandler;

			try
			{
				_link.StartUploadFileFromInstrument(instrumentFileName, _tempFile.FileName, true);
			}
			catch (InstrumentCommunicationException exception)
			{
				_tempFile.Dispose();
				_tempFile = null;
				// The upload never started, so no Ready event will come. The temp file is removed
				// first so that later uploads are not refused.
				readyHandler(exception.ExitCode, "");
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void OnReady(object sender, ReadyEventArgs e)
		{
			ExitCode exitCode = e.ExitCode;
			string token = "";

			try
			{
				if (_tempFile != null && File.Exists(_tempFile.FileName))
					token = _readFileDelegate(_tempFile.FileName);
			}
			catch (Exception exception)
			{
				_logger.Error(exception);
				if (!e.ExitCode.IsError)
				{
					exitCode = RunTimeError.Create(MethodRunExitCode.ReadFileAfterUploadFailed);
				}
				token = "";
			}

			// The temp file is removed before the callback runs, so the callback can start a new
			// upload.
			if (_tempFile != null)
				_tempFile.Dispose();
			_tempFile = null;
			_readyHandler(exitCode, token);
		}

		public void Dispose()
		{
			if (_link != null)
			{
				_link.Ready -= OnReady;
				_link.Dispose();
				_link = null;
			}

			if (_tempFile != null)
				_tempFile.Dispose();
			_tempFile = null;

			GC.SuppressFinalize(this);
		}
	}
}
