/*
 * Locked FIFO of requests waiting behind a link's running request, with an abort flag. Abort
 * empties the queue and sets the flag only if something was pending. The next TryDequeue then
 * returns true with null once and clears the flag. For example, Abort with two requests queued
 * gives (true, null) and then false, while Abort on an empty queue gives false at once. Clear also
 * drops a pending abort.
 */
using System.Collections.Generic;
using Solrato.InstrumentCommunication.Requests;

namespace Solrato.InstrumentCommunication.Internal
{
	internal class RequestQueue
	{
		private readonly Queue<IRequest> _requestQueue = new Queue<IRequest>();
		private bool _aborted;

		/// <summary>
		/// Read without locking; intended only for tests.
		/// </summary>
		public int ForTestingCount
		{
			get { return _requestQueue.Count; }
		}

		public bool ForTestingIsAborted
		{
			get { return _aborted; }
		}

		public void Clear()
		{
			lock ( this )
			{
				_aborted = false;
				_requestQueue.Clear();
			}
		}

		public void Enqueue( IRequest request )
		{
			lock ( this )
			{
				_requestQueue.Enqueue( request );
			}
		}

		public void Enqueue( IEnumerable<IRequest> requests )
		{
			lock (this)
			{
				foreach ( var request in requests )
					_requestQueue.Enqueue( request );
			}
		}

		public bool TryDequeue( out IRequest returnedRequest )
		{
			lock ( this )
			{
				if ( _aborted )
				{
					returnedRequest = null;
					_requestQueue.Clear();
					_aborted = false;
					return true;
				}
				if ( _requestQueue.Count > 0 )
				{
					returnedRequest = _requestQueue.Dequeue();
					return true;
				}
				returnedRequest = null;
				return false;
			}
		}

		public void Abort()
		{
			lock ( this )
			{
				if ( _requestQueue.Count > 0 )
					_aborted = true;
				_requestQueue.Clear();
			}
		}
	}
}
