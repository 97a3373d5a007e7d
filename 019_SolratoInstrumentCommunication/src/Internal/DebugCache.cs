/*
 * Keeps clones of the last ten packet headers in a ring buffer and renders them newest first after
 * a message. Add and GetDump both lock the cache. Each header is cloned before the lock is taken.
 */
using System.Text;
using Solrato.InstrumentCommunication.Communication;

namespace Solrato.InstrumentCommunication.Internal
{
	internal class DebugCache
	{
		internal const int MaxSize = 10;
		private readonly PacketHeader[] _cache = new PacketHeader[MaxSize];
		private int _currrentIndex = 0;

		public void Add( PacketHeader packetHeader )
		{
			var clone = packetHeader.Clone();
			lock ( this )
			{
				// The index moves before the write, so the first header lands in slot 1 and the
				// tenth header fills slot 0.
				_currrentIndex = ( _currrentIndex + 1 ) % MaxSize;
				_cache[ _currrentIndex ] = clone;
			}
		}

		public string GetDump( string message )
		{
			var sb = new StringBuilder( message );
			lock ( this )
			{
				for ( var i = 0; i < MaxSize; i++ )
				{
					// Walks back from the newest slot. After three adds it reads slots 3, 2 and 1,
					// and it stops at the first header whose IsEmpty is true.
					var index = ( MaxSize + _currrentIndex - i ) % MaxSize;
					var packetHeader = _cache[ index ];
					if ( packetHeader.IsEmpty )
						return sb.ToString();
					sb.Append( "\r\n" );
					sb.Append( packetHeader.GetDebugDump() );
				}
				return sb.ToString();
			}
		}
	}
}
