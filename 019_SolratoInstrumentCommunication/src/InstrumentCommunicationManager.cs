/*
 * Keeps one shared Connection per instrument address in a dictionary reached through the static
 * Instance, creating and connecting it on first use. Callers get either the Connection itself or a
 * LowLevelLink allocated on it. A link can optionally route packet delivery through a synchronized
 * receive queue. Every read or change of the dictionary happens under a lock on it. Key lookup
 * relies on InstrumentAddress equality, so addresses with the same type, normalized name and port
 * share one connection.
 */
using System;
using System.Collections.Generic;
using Solrato.InstrumentCommunication.Internal;
using Solrato.InstrumentCommunication.SynchronizedReceiver;
using Solrato.InstrumentCommunication.Trace;

namespace Solrato.InstrumentCommunication
{
	public class InstrumentCommunicationManager
	{
		#region Constructors/Repositories
		private InstrumentCommunicationManager() {}
		#endregion

		#region Members
		private Dictionary<InstrumentAddress, Connection> _connections = new Dictionary<InstrumentAddress, Connection>();
		#endregion

		#region Propeties
		public static readonly InstrumentCommunicationManager Instance = new InstrumentCommunicationManager();
		#endregion

		#region Methods
		#region Internal methods
		internal LowLevelLink Connect(InstrumentAddress address, IPacketReceiver client, ISynchronizedPacketReceiverQueue synchronizedReceiveQueue, DebugOrigin origin)
		{
			if (address == null)
			{
				throw new ArgumentNullException("address");
			}
			lock (_connections)
			{
				Connection connection = null;
				// Connect runs before the Add, so a connection whose Connect throws is never
				// stored.
				if (!_connections.TryGetValue(address, out connection))
				{
					connection = new Connection();
					connection.Connect(address);
					_connections.Add(address, connection);
				}
				SynchronizedPacketReceiver synchronizedReceiver = null;
				if (synchronizedReceiveQueue != null)
				{
					// A ConnectionSpecificReceiverQueue argument serves only as a marker: it is
					// swapped for the queue owned by this connection.
					if (synchronizedReceiveQueue is ConnectionSpecificReceiverQueue)
					{
						synchronizedReceiveQueue = ((IConnection)connection).SynchronizedPacketReceiverQueue;
					}
					synchronizedReceiver = new SynchronizedPacketReceiver(client, synchronizedReceiveQueue);
					// The link is given the wrapper, which holds the original client and the
					// queue, instead of the client itself.
					client = synchronizedReceiver;
				}
				var link = ((IConnection)connection).AllocateNewLink(client, origin);
				if (synchronizedReceiver != null)
				{
					// The link id exists only after allocation, so the wrapper learns it
					// afterwards.
					synchronizedReceiver.LinkId = link.LinkIdNumber;
				}
				return link;
			}
		}
		internal void RemoveConnection(Connection connection)
		{
			lock (_connections)
			{
				var address = connection.Address;
				// A connection with no address is left untouched: it is not removed, disconnected
				// or disposed.
				if (address == null)
				{
					return;
				}
				MyTrace.Status.WriteLine("InstrumentCommunicationManager.RemoveConnection(" + address + ")");
				if (_connections.ContainsKey(address))
				{
					_connections.Remove(address);
				}
				if (connection.IsConnected)
				{
					connection.Disconnect();
				}
				connection.Dispose();
			}
		}
		#endregion

		#region Public methods
		public Connection GetTerminalConnection(InstrumentAddress address)
		{
			if (address == null)
			{
				throw new ArgumentNullException("address");
			}
			lock (_connections)
			{
				Connection connection = null;
				if (!_connections.TryGetValue(address, out connection))
				{
					connection = new Connection();
					connection.Connect(address);
					_connections.Add(address, connection);
				}
				return connection;
			}
		}
		public bool EnableConnection(InstrumentAddress address, bool enable)
		{
			if (address == null)
			{
				throw new ArgumentNullException("address");
			}
			MyTrace.Status.WriteLine("->EnableConnection(" + address + "," + enable + ")");
			var result = false;
			lock (_connections)
			{
				// Only a connection already in the dictionary can be changed; an unknown address
				// returns false and creates nothing.
				if (_connections.TryGetValue(address, out Connection connection))
				{
					connection.Enabled = enable;
					result = true;
				}
			}
			MyTrace.Status.WriteLine("<-EnableConnection: " + result);
			return result;
		}
		/// <summary>
		/// Returns the total count reported by OutdatedDisconnectAllLinks. Connections are
		/// disconnected but stay in the dictionary, so later lookups return the same objects.
		/// </summary>
		public int DisconnectInstrument(InstrumentAddress address)	// address == NULL => disconnect to all instruments
        {
			var returnValue = 0;
			MyTrace.Status.WriteLine("->DisconnectInstrument(" + address);
			lock (_connections)
            {
				// With no address every connection is handled, iterating over a copy of the values
				// so the loop never enumerates the dictionary itself while connections disconnect.
				if (address == null)
				{
					//  Shut down all available instruments
					foreach (var connection in new List<Connection>(_connections.Values))
					{
						returnValue += connection.OutdatedDisconnectAllLinks();
						connection.Disconnect();
					}
				}
				else if (_connections.TryGetValue(address, out Connection connection))
				{
					returnValue += connection.OutdatedDisconnectAllLinks();
					connection.Disconnect();
				}
			}
			MyTrace.Status.WriteLine("<-DisconnectInstrument: " + returnValue);
			return returnValue;
		}
		public void ClearStartupErrors(InstrumentAddress address)
        {
			MyTrace.Status.WriteLine("ClearStartupErrors(" + address + ")");
			lock (_connections)
			{
				if (_connections.TryGetValue(address, out Connection connection))
				{
					connection.ClearStartupErrors();
				}
			}
			// The check runs after the lock is released, so the one-second online wait and the
			// five-second command are not spent holding it. The command's exit code is not
			// inspected.
			using (var link = new InstrumentLink(false))
			{
				const int waitForOnlineTimeOutInMilliseconds = 1000;
				link.ConnectAndWaitUntilOnline(address, waitForOnlineTimeOutInMilliseconds);
				ExitCode exitCode;
				const int statusCommandTimeOutInMilliSeconds = 5000;
				link.TryRunCommand("Status StartupExitCodes=", statusCommandTimeOutInMilliSeconds, out exitCode);
			}
		}
		public string DebugGetRemainingLinks()
        {
			var sb = new System.Text.StringBuilder();
			lock (_connections)
			{
                foreach (var connection in _connections.Values)
                {
					sb.AppendLine("Address: " + connection.Address);
					sb.AppendLine(connection.DebugGetRemainingLinks());
					sb.AppendLine("--------------------------------------------");
				}
			}
			return sb.ToString();
        }
		#endregion
		#endregion
	}
}
