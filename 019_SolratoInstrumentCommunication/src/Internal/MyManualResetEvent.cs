using System;
using System.Threading;

namespace Solrato.InstrumentCommunication.Internal
{
	/// <summary>
	/// A proxy class around ManualResetEvent that gives a way of querying the state of the event.
	/// </summary>
	internal class MyManualResetEvent : IDisposable
	{
		public MyManualResetEvent( bool initialState )
		{
			_event = new ManualResetEvent( initialState );
			_value = initialState;
		}

		public MyManualResetEvent()
			: this( false )
		{
		}

		public bool WaitOne()
		{
			return _event.WaitOne();
		}

		public bool WaitOne( int millisecondsTimeout )
		{
			// The second argument asks to exit the synchronization context before waiting.
			return _event.WaitOne( millisecondsTimeout, true );
		}

		public void Set()
		{
			// The flag is set before the event so a woken waiter sees it as signalled.
			_value = true;
			_event.Set();
		}

		public void Reset()
		{
			_value = false;
			_event.Reset();
		}

		/// <summary>
		/// Returns the state last given to the event by the constructor, Set or Reset
		/// </summary>
		/// <returns>True if event is signalled</returns>
		public bool IsSignalled()
		{
			return _value;
		}

		/// <summary>
		/// The underlying event as a WaitHandle
		/// </summary>
		public WaitHandle WaitHandle
		{
			get { return _event; }
		}

		public void Dispose()
		{
			_event?.Dispose();
		}

		private ManualResetEvent _event;
		private bool _value;
	}
}
