/*
 * Immutable key and value pair with a GoReceived flag, all fixed when the object is constructed.
 */
using System;

namespace Solrato.InstrumentCommunication.EventArgs
{
	public class KeyValueUpdateEventArgs : System.EventArgs
	{
		public string Key { get; }

		public string Value { get; }

		public bool GoReceived { get; }

		public KeyValueUpdateEventArgs( string key, string value, bool goReceived )
		{
			Key = key;
			Value = value;
			GoReceived = goReceived;
		}
	}
}
