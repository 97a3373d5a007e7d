#region Using directives

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;

#endregion Using directives


namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
	#region Types

	/// <summary>
	/// Helper class for awaiting a thread that is listening for notification responses.
	/// Abortions are treated as any other notification response.
	/// </summary>
	sealed class NotificationResponseAwaiter : IDisposable
	{
		#region Private Types

		/// <summary>
		/// Helper class describing a response that is waiting for a response
		/// </summary>
		sealed class PendingResponse : IDisposable
		{
			#region Fields and properties

			/// <summary>
			/// Handle that can be used to check for an occurened response
			/// </summary>
			public ManualResetEvent WaitEvent { get; private set; }

			/// <summary>
			/// The response code reveived from the user
			/// </summary>
			public NotificationResponseCode ReponseCode { get; set; }

			/// <summary>
			/// Set when the pending response object has been disposed
			/// </summary>
			public bool IsDisposed { get; private set; }

			#endregion Fields and properties


			#region Public methods

			/// <summary>
			/// Constructor
			/// </summary>
			public PendingResponse()
			{
				WaitEvent = new ManualResetEvent(false);
				ReponseCode = NotificationResponseCode.None;
			}

			/// <summary>
			/// Disposes the native ManualResetEvent
			/// </summary>
			public void Dispose()
			{
				// Set before the event is released so CreateAwaiter treats this entry as unusable.
				IsDisposed = true;
				WaitEvent.Dispose();
			}

			#endregion Public methods
		}

		#endregion Private Types


		#region Fields & Properties

		readonly ILogger _logger;

		const string LogPrefix = "NotificationResponseAwaiter.";

		/// <summary>
		/// Map between id's and the status of the request
		/// </summary>
		readonly Dictionary<Guid, PendingResponse> _pendingResponses = new Dictionary<Guid, PendingResponse>();

		/// <summary>
		/// Handle that can be used to check for an occurened response
		/// </summary>
		readonly ManualResetEvent _abortEvent = new ManualResetEvent(false);

		#endregion Fields & Properties


		#region Public Methods

		/// <summary>
		/// Constructor
		/// </summary>
		public NotificationResponseAwaiter()
		{
			_logger = LogManager.GetLogger(this);
		}

		/// <summary>
		/// Allocate an awaiter object using the provided id
		/// </summary>
		/// <returns>The allocated id</returns>
		public Guid CreateAwaiter(Guid id)
		{
			if (_logger.IsDebugEnabled)
			{
				_logger.Debug(FormattableString.Invariant($"{LogPrefix}{nameof(CreateAwaiter)}({id})"));
			}

			lock (this)
			{
				PendingResponse pendingResponse;

				// A still-registered entry, for example one left by a timed-out wait, is reused
				// with its event cleared, so a new wait on the same id blocks again instead of
				// seeing the old answer.
				if (_pendingResponses.TryGetValue(id, out pendingResponse) && !pendingResponse.IsDisposed)
				{
					pendingResponse.WaitEvent.Reset();

					return id;
				}

				// A missing entry, or one already disposed, is replaced with a fresh one.
				_pendingResponses[id] = new PendingResponse();
			}

			return id;
		}

		/// <summary>
		/// Allocate an awaiter object with a random id
		/// </summary>
		/// <returns>The allocated id</returns>
		public Guid CreateAwaiter()
		{
			return CreateAwaiter(Guid.NewGuid());
		}

		/// <summary>
		/// Register the response from a notification, and wake any threads that waits for a response
		/// </summary>
		/// <param name="id">Id of the notification response</param>
		/// <param name="response">The response of the notification</param>
		public bool RegisterNotificationResponse(Guid id, NotificationResponseCode response)
		{
			if (_logger.IsDebugEnabled)
			{
				_logger.Debug(FormattableString.Invariant($"{LogPrefix}{nameof(RegisterNotificationResponse)}({id},{response})"));
			}

			PendingResponse pendingResponse;

			lock (this)
			{
				// After a completed wait the entry is removed, so a second answer for the same id
				// ends up here and returns false.
				if (!_pendingResponses.TryGetValue(id, out pendingResponse))
				{
					// A missing id is a valid scenario. It should happen when the worker thread has
					// timeout its waiting for response, and disposed the id.
					// But it is important to log this incident for potential later analysis
					if (_logger.IsInfoEnabled)
					{
						_logger.Info(FormattableString.Invariant($"<-{LogPrefix}{nameof(RegisterNotificationResponse)}<{id},{response}> - Aborted or already terminated"));
					}

					return false;
				}
			}

			// The code is stored before the event is set so a woken waiter always reads the final
			// value. This runs outside the lock on an entry looked up under it.
			pendingResponse.ReponseCode = response;
			pendingResponse.WaitEvent.Set();

			return true;
		}


		/// <summary>
		/// Abort the retreaval of notification responses
		/// </summary>
		public void Abort()
		{
			if (_logger.IsDebugEnabled)
			{
				_logger.Debug(FormattableString.Invariant($"{LogPrefix}{nameof(Abort)}"));
			}

			// The abort event is shared by all waits and stays set until ResetAbort, so every
			// current and later wait returns Abort at once.
			_abortEvent.Set();
		}

		/// <summary>
		/// Reset abort of the retreaval of notification responses
		/// </summary>
		public void ResetAbort()
		{
			if (_logger.IsDebugEnabled)
			{
				_logger.Debug(FormattableString.Invariant($"{LogPrefix}{nameof(ResetAbort)}"));
			}

			_abortEvent.Reset();
		}

		/// <summary>
		/// Retreive the wait handle for the response
		/// </summary>
		/// <param name="id">Previously allocated awaiter id</param>
		/// <returns>Event representing the reponse</returns>
		public WaitHandle GetNotificationResponseWaitHandle(Guid id)
		{
			lock (this)
			{
				PendingResponse pendingResponse;

				// Returns null for an unknown id. The handle belongs to the entry and is disposed
				// once a wait on that id completes.
				return _pendingResponses.TryGetValue(id, out pendingResponse) ? pendingResponse.WaitEvent : null;
			}
		}

		/// <summary>
		/// Wait for a notification response, or abortion of the notification service system
		/// </summary>
		/// <param name="id">Previously allocated awaiter id</param>
		/// <param name="timeout">Timeout in milliseconds. Passing -1 results in no timeout.</param>
		/// <returns></returns>
		public NotificationResponseCode WaitForNotificationResponse(Guid id, int timeout = -1)
		{
			if (_logger.IsDebugEnabled)
			{
				_logger.Debug(FormattableString.Invariant($"->{LogPrefix}{nameof(WaitForNotificationResponse)}({id},{timeout})"));
			}

			PendingResponse pendingResponse;

			lock (this)
			{
				if (!_pendingResponses.TryGetValue(id, out pendingResponse))
				{
					// Waiting requires CreateAwaiter first; an unknown or already completed id
					// throws rather than blocking.
					throw new InstrumentException(InstrumentExceptionType.NotificationConfirmationHandlerIsMissing);
				}
			}

			// Index 0 is the response event and index 1 the abort event; the order decides which
			// code is returned. If both are signalled, WaitAny reports the lowest index, so a
			// recorded answer wins over an abort.
			int waitIndex = WaitHandle.WaitAny(new WaitHandle[] { pendingResponse.WaitEvent, _abortEvent }, timeout);

			// Stays None on timeout, since neither branch below runs.
			NotificationResponseCode response = NotificationResponseCode.None;

			if (waitIndex == 0)
			{
				// a response was recorded. Find the notification code
				response = pendingResponse.ReponseCode;
			}
			else if (waitIndex == 1)
			{
				// the system is being aborted
				response = NotificationResponseCode.Abort;
			}

			// in the timeout case, the pending response is not disposed.
			if (waitIndex != WaitHandle.WaitTimeout)
			{
				// Only a signalled wait releases the entry. On timeout it stays registered, so a
				// late answer can still be stored and a later wait picks it up at once.
				pendingResponse.Dispose();

				lock (this)
				{
					// release the allocated response.
					_pendingResponses.Remove(id);
				}
			}

			if (_logger.IsDebugEnabled)
			{
				_logger.Debug(FormattableString.Invariant($"<-{LogPrefix}{nameof(WaitForNotificationResponse)} returns: {response}"));
			}

			return response;
		}

		/// <summary>
		/// Disposes unmanaged resources
		/// </summary>
		public void Dispose()
		{
			// Entries still registered, such as timed-out waits, are not disposed here.
			_abortEvent.Dispose();
		}

		#endregion Public Methods
	}

	#endregion Types
}
