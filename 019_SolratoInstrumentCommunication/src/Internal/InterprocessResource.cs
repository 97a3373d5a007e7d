/*
 * Uses a named auto-reset event as a lock shared between processes. The event starts signalled, a
 * successful wait consumes the signal and claims the resource, and Release sets the event again
 * for the next claimant. WaitForAndClaim ends on the claim, on the caller's abort handle, on an
 * internal abort event or on a timeout. Abort signals the internal event so that a pending wait
 * gives up. Dispose aborts such a wait and releases a held claim before closing the handles.
 */
using System.Threading;

namespace Solrato.InstrumentCommunication.Internal
{
	internal class InterprocessResource : IInterprocessResource
	{
		public bool IsDisposed { get; private set; }
		private readonly EventWaitHandle _interprocessWaitHandle;
		public bool IsClaimed { get; private set; }
		private readonly ManualResetEvent _internalAbortEvent = new ManualResetEvent( false );
		public bool IsAborted { get; private set; }
		public bool IsWaiting { get; private set; }

		public InterprocessResource( string name )
		{
			_interprocessWaitHandle = new EventWaitHandle( true, EventResetMode.AutoReset, name );
		}

		~InterprocessResource()
		{
			Dispose( false );
		}

		/// <summary>
		/// If the claim is already held, this returns true unless the caller's abort handle is
		/// signalled.
		/// </summary>
		public bool WaitForAndClaim( WaitHandle abortEvent, int timeoutMillis )
		{
			if ( IsClaimed )
			{
				return ! abortEvent.WaitOne( 0 );
			}
			try
			{
				lock ( this )
				{
					IsWaiting = true;
					IsAborted = false;
					_internalAbortEvent.Reset();
				}
				// WaitAny returns the index of the signalled handle. Index 0 claims the resource
				// and index 1 is the caller's abort. Index 2, the internal abort, falls through to
				// the code below.
				switch ( WaitHandle.WaitAny( new[] { _interprocessWaitHandle, abortEvent, _internalAbortEvent }, timeoutMillis ) )
				{
					case 0:
						IsClaimed = true;
						return true;
					case 1:
						return false;
					case WaitHandle.WaitTimeout:
						return false;
				}
				IsAborted = true;
				return false;
			}
			finally
			{
				IsWaiting = false;
			}
		}

		/// <summary>
		/// Non-blocking claim attempt that never waits.
		/// </summary>
		public bool TryClaim()
		{
			if ( IsClaimed )
				return true;
			if ( _interprocessWaitHandle.WaitOne(0) )
			{
				IsClaimed = true;
				return true;
			}
			return false;
		}

		public void Abort()
		{
			lock ( this )
			{
				IsAborted = true;
				_internalAbortEvent.Set();
			}
		}

		/// <summary>
		/// Signals only when a claim is held, so a second call does nothing.
		/// </summary>
		public void Release()
		{
			if ( IsClaimed )
			{
				IsClaimed = false;
				_interprocessWaitHandle.Set();
			}
		}

		/// <summary>
		/// With disposing false, only the claim is released. The handles are closed only by an
		/// explicit Dispose.
		/// </summary>
		protected void Dispose( bool disposing )
		{
			lock ( this )
			{
				if ( IsDisposed )
					return;
				if ( IsWaiting )
					Abort();
				Release();
				if ( disposing )
				{
					_interprocessWaitHandle.Dispose();
					_internalAbortEvent?.Dispose();
				}
				IsDisposed = true;
			}
		}

		public void Dispose()
		{
		    Dispose( true );
		}
	}
}
