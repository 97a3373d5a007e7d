/*
 * Carries one numbered block of binary output as readonly, data-contract serializable fields; the
 * array is stored as passed, without copying.
 */
using System.Runtime.Serialization;

namespace Solrato.InstrumentCommunication.EventArgs
{
	[DataContract]
	public class BinaryOutputEventArgs : System.EventArgs
	{
		[DataMember]
		public readonly int id;
		[DataMember]
		public readonly byte[] data;


		public BinaryOutputEventArgs( int id, byte[] data )
		{
			this.id = id;
			this.data = data;
		}
	}
}
