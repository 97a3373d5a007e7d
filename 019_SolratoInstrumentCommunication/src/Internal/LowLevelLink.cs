/*
 * Represents one client's channel over a connection. It runs at most one instrument request at a
 * time, keeps the rest in a RequestQueue, and routes output, exit codes, uploads and state changes
 * to its IPacketReceiver. A request chain advances inside HandleReady, which starts the next
 * queued request after success and tells the receiver only when the chain ends, fails or is
 * aborted. Disconnect detaches the receiver. A busy link keeps its connection until the pending
 * ready arrives; HandleReady then disposes the link, which hands it back to the connection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.InstrumentCommunication.Requests;
using Solrato.InstrumentCommunication.Trace;

namespace Solrato.InstrumentCommunication.Internal
{
	internal class LowLevelLink : IDisposable
	{
		public DebugOrigin DebugOrigin { get; }
		/// <summary>
		/// Gives the id in hexadecimal followed by a dot; for example, id 26 gives "1a.".
		/// LinkManager.FreeLink puts this text into its exception.
		/// </summary>
		public string LinkId
		{
			get
			{
				lock ( this )
				{
					return _linkId.ToString( "x", CultureInfo.InvariantCulture ) + ".";
				}
			}
		}

		internal int LinkIdNumber
		{
			get
			{
				lock ( this )
				{
					return _linkId;
				}
			}
		}

		private readonly RequestQueue _requestQueue = new RequestQueue();
		private IConnection _connection;
		private int _linkId;
		/// <summary>
		/// The request currently running on the instrument; non-null means the link is busy.
		/// </summary>
		private IRequest _request;
		/// <summary>
		/// Disconnect sets this to null, and null means the link is no longer connected.
		/// </summary>
		private IPacketReceiver _packetReceiver;

		public bool IsConnected
		{
			get { return _packetReceiver != null; }
		}

	    public bool IsDisposed { get; private set; }

	    public bool IsBusy
		{
			get { return _request != null; }
		}

		public ConnectionData ConnectionData
		{
			get { return _connection == null ? null : _connection.ConnectionData; }
		}

		public ConnectionState ConnectionState
		{
			get { return _connection == null ? ConnectionState.NotConnected : _connection.State; }
		}

		/// <summary>
		/// Command line of the most recently started request, or "#NA" when that request had none.
		/// </summary>
		public string DebugLastCommandLine { get; private set; } = "";

		public string DebugRelayInformation
		{
			get { return _packetReceiver.DebugGetRelayInformation(); }
		}

		public LowLevelLink( IConnection useConnection, int linkId, IPacketReceiver client, DebugOrigin debugOrigin )
		{
			DebugOrigin = debugOrigin;
			_connection = useConnection;
			_linkId = linkId;
			_packetReceiver = client;
		}

        /// <summary>
        /// Captures its state before the lock so that the notifications afterwards still reach the
        /// old receiver. A busy link kills its request and keeps its connection, so the later
        /// HandleReady can finish and dispose the link. An idle link gives its connection back at
        /// once. Outside the lock, the receiver then gets an AbortedError ready if a request was
        /// running, followed by a NotConnected state change, both with true as the first argument.
        /// </summary>
        public void Disconnect()
		{
		    var packetReceiver = _packetReceiver;
		    var wasBusy = IsBusy;
            var connection = _connection;
            var connectionData = ConnectionData;
		    lock (this)
			{
				// The queue is emptied before KillRequest, so KillRequest's Abort finds nothing
				// pending and sets no abort flag.
				_requestQueue.Clear();
				_packetReceiver = null;
				if ( wasBusy )
					KillRequest();
				if ( MyTrace.Status.IsEnabled )
					MyTrace.Status.WriteLine( "Disconnect link: {0:x2}, last command: {1}", _linkId, DebugLastCommandLine );
				if ( !wasBusy && !IsDisposed )
				{
					_connection = null;
					connection?.FreeLink( this );
				}
			}
			if ( wasBusy && packetReceiver != null )
				packetReceiver.HandleReady( true, ExitCode.AbortedError );
			packetReceiver?.HandleConnectionStateChanged( true, new ConnectionStateChangedEventArgs( _linkId, ConnectionState.NotConnected, connectionData ) );
		}

		/// <summary>
		/// Throws NotConnected when the receiver is gone, and Offline for any ConnectionState
		/// ordered at or below Offline.
		/// </summary>
		private void CheckOnline()
		{
			if ( _packetReceiver == null )
				throw new InstrumentCommunicationException( InstrumentCommunicationExitCodes.NotConnected );
			if ( ConnectionState <= ConnectionState.Offline )
				throw new InstrumentCommunicationException( InstrumentCommunicationExitCodes.Offline );
		}

		private void CheckOnlineAndNotBusy()
		{
			if ( IsBusy )
				throw new InstrumentCommunicationException( InstrumentCommunicationExitCodes.InstrumentLinkIsBusy );
			CheckOnline();
		}

		/// <summary>
		/// Records the request and starts it as the current one. If Start throws, the request is
		/// disposed, the link becomes idle and the whole queue is dropped before the exception
		/// propagates.
		/// </summary>
		private void DoStartRequest( IRequest request )
		{
			if ( request == null )
				throw new ArgumentNullException( "request" );
			try
			{
				DebugLastCommandLine = request.CommandLine ?? "#NA";
				_request = request;
				_request.Start( _connection, _linkId );
			}
			catch ( Exception )
			{
				_request?.Dispose();
				_request = null;
				_requestQueue.Clear();
				throw;
			}
		}


		/// <summary>
		/// Requires an idle, online link. On any failure the request is disposed and the exception
		/// rethrown.
		/// </summary>
		public void StartRequest( IRequest request )
		{
			lock ( this )
			{
				try
				{
					CheckOnlineAndNotBusy();
					DoStartRequest( request );
				}
				catch (Exception)
				{
					request?.Dispose();
					throw;
				}
			}
		}

		/// <summary>
		/// Starts the first request and queues the rest behind it. The input is enumerated once,
		/// into a list. The busy and online checks run even for an empty list, unlike in
		/// QueueRequests.
		/// </summary>
		public void StartRequests( IEnumerable<IRequest> requests )
		{
			var list = requests.ToList();
			lock ( this )
			{
				try
				{
					CheckOnlineAndNotBusy();
					if ( list.Count == 0 )
						return;
					var request = list[ 0 ];
					list.RemoveAt( 0 );
					DoStartRequest( request );
					_requestQueue.Enqueue( list );
				}
				catch ( Exception )
				{
					DisposeRequests( list );
					throw;
				}
			}
		}

		private void DisposeRequests( IEnumerable<IRequest> requests )
		{
			foreach (var request in requests)
				request?.Dispose();
		}

		/// <summary>
		/// Starts the request at once when the link is idle and otherwise appends it to the queue.
		/// Only the online check applies.
		/// </summary>
		public void QueueRequest( IRequest request )
		{
			lock ( this )
			{
				try
				{
					CheckOnline();
					if ( _request == null )
						DoStartRequest( request );
					else
						_requestQueue.Enqueue( request );
				}
				catch ( Exception )
				{
					request?.Dispose();
					throw;
				}

			}
		}

		/// <summary>
		/// An empty input returns before any check. When the link is idle, the first request starts
		/// and the rest queue behind it; when busy, all of them are queued.
		/// </summary>
		public void QueueRequests( IEnumerable<IRequest> requests )
		{
			var list = requests.ToList();
			if ( list.Count == 0 )
				return;
			lock ( this )
			{
				try
				{
					CheckOnline();
					if ( ! IsBusy )
					{
						var request = list[ 0 ];
						list.RemoveAt( 0 );
						DoStartRequest( request );
					}
					_requestQueue.Enqueue( list );
				}
				catch ( Exception )
				{
					DisposeRequests(list);
					throw;
				}
			}
		}

		/// <summary>
		/// Turns text holding several command lines into requests through RequestFactory and queues
		/// them.
		/// </summary>
		public void QueueCommand( string commandLine )
		{
			var requests = RequestFactory.CreateRequestsFromMultipleCommandLines( commandLine );
			QueueRequests( requests );
		}

		/// <summary>
		/// Flags the queue as aborted when requests are pending, then asks the running request to
		/// kill itself on the instrument. The flag later makes HandleReady report AbortedError.
		/// </summary>
		public void KillRequest()
		{
			_requestQueue.Abort();
			_request?.Kill( _connection, _linkId );
		}

		internal void HandleOutput( string text )
		{
			lock ( this )
			{
				// A null receiver counts as disposed through ?? true, so output for a disconnected
				// link is traced and dropped.
				if ( ( _packetReceiver?.IsDisposed ?? true ) )
				{
					if ( MyTrace.ReplyThread.IsEnabled )
						MyTrace.ReplyThread.WriteLine( _linkId, "Receiver disposed, drop output packet: {0}", text );
					return;
				}
				if ( _packetReceiver == null )
					return;
				// Multi-line text reaches the receiver one line per call: "a\nb\n" yields "a", "b"
				// and an empty line. Carriage returns are kept.
				if ( text.IndexOf( '\n' ) == -1 )
				{
					_packetReceiver?.HandleOutput( text );
				}
				else
				{
					foreach ( var line in text.Split( new[] { '\n' } ) )
						_packetReceiver?.HandleOutput( line );
				}
			}
		}

		internal void HandleBinaryOutput( int id, byte[] data )
		{
			lock ( this )
			{
				// Uses the same drop rule as HandleOutput and passes the array on unchanged.
				if ( ( _packetReceiver?.IsDisposed ?? true ) )
				{
					if ( MyTrace.ReplyThread.IsEnabled )
						MyTrace.ReplyThread.WriteLine( _linkId, "Receiver disposed, drop binary output packet id: {0}", id );
					return;
				}
				_packetReceiver?.HandleBinaryOutput( id, data );
			}
		}

		/// <summary>
		/// Text that cannot be parsed becomes InvalidExitCode. The link moves on through
		/// HandleReady only when a request is running and its HandleExitCode returns true;
		/// otherwise the code is ignored.
		/// </summary>
		internal void HandleExitCodeFromInstrument( string exitCodeAsText )
		{
			ExitCode exitCode;
			if ( ! ExitCode.TryParse( exitCodeAsText, out exitCode ) )
			{
				MyTrace.Error.WriteLine( TraceId.LowLevelLinkHandleExitCodeParseFailure, "Invalid exit code received: " + ( exitCodeAsText ?? "<null>" ) );
				exitCode = new ExitCode( InstrumentCommunicationExitCodes.InvalidExitCode );
			}
			if ( _request != null )
			{
				if ( _request.HandleExitCode( exitCode ) )
					HandleReady( exitCode );
			}
		}

		/// <summary>
		/// Ends the current request, then either starts the next queued one or reports the result.
		/// An error code drops every queued request. A null from TryDequeue means the queue was
		/// aborted and turns the result into AbortedError. Starting the next request returns early,
		/// so the receiver hears nothing until the chain ends.
		/// </summary>
		internal void HandleReady( ExitCode exitCode )
		{
		    // Read before the lock is taken; it decides below whether the receiver is notified.
		    var wasBusy = _request != null;
			lock ( this )
			{

				_request?.Dispose();
				_request = null;
				try
				{
					if ( exitCode.IsError )
					{
						_requestQueue.Clear();
					}
					else if ( _requestQueue.TryDequeue( out var request ) )
					{
						if ( request == null )
							exitCode = ExitCode.AbortedError;
						else
						{
							_request = request;
							DebugLastCommandLine = _request.CommandLine ?? "#NA";
							_request.Start( _connection, _linkId );
							return;
						}
					}
				}
				catch ( Exception e )
				{
					// A failure to start the next request empties the chain. An error code that is
					// already present wins over the code derived from the exception.
					if ( MyTrace.Error.IsEnabled )
						MyTrace.Error.WriteLine( TraceId.LowLevelLinkHandleReadyException, "IRequest.HandleReady: {0}", e );
					_request?.Dispose();
					_request = null;
					_requestQueue.Clear();
					if ( ! exitCode.IsError )
						exitCode = InstrumentCommunicationException.CreateExitCode( e );
				}
			}
            // Notifies the receiver outside the lock, and not at all when the receiver is null or
            // disposed.
            if (wasBusy)
            {
                if (_packetReceiver?.IsDisposed ?? true)
                {
                    if (MyTrace.ReplyThread.IsEnabled)
                        MyTrace.ReplyThread.WriteLine(_linkId, "Receiver disposed, drop ready packet: {0}", exitCode);
                }
                else
                {
                    _packetReceiver?.HandleReady(false, exitCode);
                }
            }
            else
			{
				MyTrace.Error.WriteLine( TraceId.LowLevelLinkHandleReadyNoClientActive, "Ready when no request is active: " + exitCode );
			}

			// After Disconnect the receiver is null, so the ready that finishes a killed request
			// disposes the link here.
			if ( _packetReceiver == null )
			{
				if ( MyTrace.ReplyThread.IsEnabled )
					MyTrace.ReplyThread.WriteLine( _linkId, "No receiver, Dispose. - {0}", exitCode );
				Dispose();
			}
		}

		/// <summary>
		/// Data that arrives with no running request, or that the request rejects, ends the request
		/// with InvalidUploadState.
		/// </summary>
		public void HandleUpload( ArraySegment<byte> data )
		{
			if ( _request == null || !_request.HandleUpload( data ) )
				HandleReady( new ExitCode( InstrumentCommunicationExitCodes.InvalidUploadState ) );
		}

		/// <summary>
		/// Asks the running request for its final exit code, defaulting to NoError when none is
		/// running. Communication exceptions become exit codes through
		/// ToExitCodeFavourConnectionLost. Any other exception yields
		/// ExceptionProcessingEndOfTransfer; HandleReady still runs so the chain and receiver are
		/// settled, and the exception is rethrown afterwards.
		/// </summary>
		public void HandleEndOfTransfer()
		{
			lock ( this )
			{
				Exception exceptionToRethrowLater = null;
				ExitCode exitCode;
				try
				{
					if ( MyTrace.Error.IsEnabled && _request == null )
						MyTrace.Error.WriteLine( TraceId.LowLevelLinkHandleEndOfTransferNullRequest, "IRequest.HandleEndOfTransfer: null request" );
					exitCode = _request?.HandleEndOfTransfer() ?? ExitCode.NoError;
				}
				catch ( InstrumentCommunicationException ex )
				{
					exitCode = ex.ToExitCodeFavourConnectionLost();
				}
				catch ( Exception ex )
				{
					if ( MyTrace.Error.IsEnabled )
						MyTrace.Error.WriteLine( TraceId.LowLevelLinkHandleEndOfTransferException, "IRequest.HandleEndOfTransfer: {0}", ex );
					exceptionToRethrowLater = ex;
					exitCode = new ExitCode( InstrumentCommunicationExitCodes.ExceptionProcessingEndOfTransfer );
				}
				HandleReady( exitCode );
				if ( exceptionToRethrowLater != null )
					throw exceptionToRethrowLater;
			}
		}

		/// <summary>
		/// Forwards the change with false as the first argument, where Disconnect passes true. The
		/// change is dropped when the receiver is null or disposed.
		/// </summary>
		public void HandleConnectionStateChanged( ConnectionStateChangedEventArgs e )
		{
			lock ( this )
			{
				if ( _packetReceiver?.IsDisposed ?? true )
				{
					if ( MyTrace.ReplyThread.IsEnabled )
						MyTrace.ReplyThread.WriteLine( _linkId, "Receiver disposed, drop connection state changed: {0}", e.State );
					return;
				}
				_packetReceiver?.HandleConnectionStateChanged( false, e );
			}
		}

		/// <summary>
		/// A connected link is only disconnected here and returns without setting IsDisposed, so a
		/// later Dispose finds it unconnected. An unconnected link hands itself back through its
		/// connection's FreeLink before being marked disposed. With disposing false, the link is
		/// only marked disposed.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if ( IsDisposed )
				return;
			if ( disposing )
			{
				if ( MyTrace.Status.IsEnabled )
					MyTrace.Status.WriteLine( "Dispose link: {0:x2}, last command: {1}", _linkId, DebugLastCommandLine );
				if ( IsConnected )
				{
					Disconnect();
					return;
				}
				else
				{
                    if (_connection != null)
					{
						var connection = _connection;
				        _connection = null;
				        connection?.FreeLink( this );
				    }
				}
			}
			IsDisposed = true;
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
	}
}
