/*
 * Hands out integer link ids and owns the table that maps each id to its LowLevelLink. Slot zero
 * stays null, and free ids wait in a FIFO queue. When that queue runs low, the table grows in
 * steps, and ids are reused rather than removed. Allocation, freeing and lookups lock the manager.
 * Broadcasts copy the links under the lock and call them after it is released, so those callbacks
 * run without the manager lock held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.InstrumentCommunication.Trace;


namespace Solrato.InstrumentCommunication.Internal
{
	internal class LinkManager
	{
		/// <summary>
		/// This is the threshold for free ids. Falling below it makes AllocateNewLink grow the
		/// table by this many ids.
		/// </summary>
		private const int MinNumberOfFreeLinkIds = 8;

		/// <summary>
		/// Indexed by link id; a null entry marks a free slot.
		/// </summary>
		private List<LowLevelLink> _links = new List<LowLevelLink>();
		/// <summary>
		/// Ids are dequeued from the front and freed ids go to the back, so a just-freed id is
		/// reused last.
		/// </summary>
		private Queue<int> _freeLinkIds = new Queue<int>();

		public LinkManager()
		{
			_links.Add( null );	// Link id zero is invalid. Add a dummy entry to make later indexing easier

			// After this call, ids 1 to 16 are queued and _links holds 17 entries.
			ReserveNewLinkIds( 16 );
		}

		/// <summary>
		/// Appends null slots and queues their indices. The trace prints the table size, which
		/// includes slot zero.
		/// </summary>
		private void ReserveNewLinkIds( int numberOfNewLinks )
		{
			for ( var i = 0; i < numberOfNewLinks; i++ )
			{
				_freeLinkIds.Enqueue( _links.Count );
				_links.Add( null );
			}
			MyTrace.Status.WriteLine( "Reserved space for {0} InstrumentLink objects", _links.Count );
		}

		public LowLevelLink AllocateNewLink( IConnection useConnection, IPacketReceiver client, DebugOrigin origin )
		{
			lock ( this )
			{
				// With the 16 initial ids, the tenth allocation finds only 7 free. Ids 17 to 24
				// are added before id 10 is handed out.
				if ( _freeLinkIds.Count < MinNumberOfFreeLinkIds )
					GarbageCollect(GetUsedLinks());

				if ( _freeLinkIds.Count < MinNumberOfFreeLinkIds )
					ReserveNewLinkIds( MinNumberOfFreeLinkIds );

				var linkId = _freeLinkIds.Dequeue();
				var link = new LowLevelLink( useConnection, linkId, client, origin );
				_links[ linkId ] = link;

				if ( MyTrace.Status.IsEnabled )
					MyTrace.Status.WriteLine( "Allocated link for {0}, id {1}", ( useConnection != null ? useConnection.Address.ToString() : null ) ?? "<null>", linkId );

				return link;
			}
		}

		private InstrumentCommunicationExitCodes DoFreeLink( LowLevelLink link )
		{
			lock ( this )
			{
				var linkId = link.LinkIdNumber;
				// Id zero and ids beyond the table cannot belong to any allocated link.
				if ( linkId == 0 || linkId >= _links.Count )
					return InstrumentCommunicationExitCodes.InvalidLinkId;

				// This is an identity check: a stale object whose id now belongs to another link
				// cannot free that newer link.
				if ( ReferenceEquals( _links[ linkId ], link ) )
				{
					_links[ linkId ] = null;
					_freeLinkIds.Enqueue( linkId );
					link.Dispose();
					return InstrumentCommunicationExitCodes.None;
				}
				return InstrumentCommunicationExitCodes.LinkIsNotPresent;
			}
		}

        /// <summary>
        /// Throws with InvalidLinkId or LinkIsNotPresent instead of returning the code.
        /// </summary>
        public void FreeLink( LowLevelLink link )
		{
			var exitCode = DoFreeLink( link );
			if ( exitCode != InstrumentCommunicationExitCodes.None )
				throw new InstrumentCommunicationException( exitCode, link.LinkId );
		}

		public IEnumerable<LowLevelLink> GetConnectedLinks()
		{
			return GetUsedLinks().Where(l => l.IsConnected);
		}

		/// <summary>
		/// A lazy iterator over non-null slots from id 1 up. It reads _links without locking, so
		/// callers enumerate it under the manager lock or copy it into a list.
		/// </summary>
		public IEnumerable<LowLevelLink> GetUsedLinks()
		{
			for ( var i = 1; i < _links.Count; i++ )
			{
				var link = _links[i];
				if (link != null)
					yield return link;
			}
		}

		public int GetNumberOfConnectedLinks()
		{
			lock ( this )
			{
				return GetConnectedLinks().Count();
			}
		}

        /// <summary>
        /// Only counts links that are disconnected or disposed, and traces the count when it
        /// exceeds one. It changes neither _links nor the free-id queue.
        /// </summary>
        private void GarbageCollect( IEnumerable<LowLevelLink> links  )
		{
			var freedCount = 0;
			foreach ( var lowLevelLink in links )
		    {
                if ( !lowLevelLink.IsConnected || lowLevelLink.IsDisposed )
                    freedCount++;
		    }

		    if ( freedCount > 1 )
				MyTrace.Status.WriteLine("Garbage collected {0} links", freedCount);
		}

		/// <summary>
		/// Completes every connected link that still has a request with ConnectionLostError, so
		/// each such receiver gets a ready notification.
		/// </summary>
		public void SendConnectionLostReadyEventToAllBusyLinks()
		{
			MyTrace.Status.WriteLine( ">ConnectionLost" );
			List<LowLevelLink> lowLevelLinks;
			lock ( this )
			{
			    lowLevelLinks = GetUsedLinks().ToList();

			}
			foreach (var link in lowLevelLinks)
			{
				if ( link.IsConnected && link.IsBusy )
					link.HandleReady( ExitCode.ConnectionLostError );
			}
			GarbageCollect(lowLevelLinks);
		}

		/// <summary>
		/// Sends each connected link its own event args, each carrying that link's id.
		/// </summary>
		public void SendConnectionStateUpdate( ConnectionState state, ConnectionData data )
		{
			MyTrace.Status.WriteLine( ">ConnectionState={0}", state );
			List<LowLevelLink> lowLevelLinks;
			lock ( this )
			{
			    lowLevelLinks = GetConnectedLinks().ToList();

			}
			// Any state other than Failure, CommunicationFailure or Offline clears FailureExitCode
			// on the one data object that every link receives.
			if ( state != ConnectionState.Failure && state != ConnectionState.CommunicationFailure && state != ConnectionState.Offline )
				data.FailureExitCode = ExitCode.NoError;
			foreach (var link in lowLevelLinks)
			{
				link.HandleConnectionStateChanged( new ConnectionStateChangedEventArgs( link.LinkIdNumber, state, data ) );
			}
		}

		/// <summary>
		/// Returns null for id zero, for ids out of range and for free slots.
		/// </summary>
		public LowLevelLink GetLinkOrNull( int linkId )
		{
			lock ( this )
			{
				if ( linkId > 0 && linkId < _links.Count )
					return _links[ linkId ];
				return null;
			}
		}

		/// <summary>
		/// Returns the connected link with the lowest id, or null if none is connected.
		/// </summary>
		private LowLevelLink GetNextConnectedLink()
		{
			lock ( this )
			{
				foreach ( var link in _links )
				{
					if ( link != null && link.IsConnected )
						return link;
				}
			}
			return null;
		}

		/// <summary>
		/// Repeats the lookup and Disconnect until no connected link remains. The loop ends because
		/// Disconnect always clears the link's receiver, which makes IsConnected false.
		/// </summary>
		public int DisconnectAllLinks()
		{
			var count = 0;
			for ( ; ; )
			{
				var link = GetNextConnectedLink();
				if ( link == null )
					return count;
				link.Disconnect();
				count++;
			}
		}
	}
}
