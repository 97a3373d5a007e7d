/*
 * Accumulates bytes from a stream in a fixed 2048-byte buffer and splits them into packets, each a
 * marshaled header followed by header.length payload bytes. The caller receives into Buffer at
 * ReceiveOffset, up to RemainingBytes, and reports the count through UpdateReceiveBuffer.
 * IsFullPacketReceived then skips leading padding, parses and validates the header, and says
 * whether the whole payload is present. TryGetPacketData or TryGetPacketText read the payload, and
 * RemovePacketFromBuffer shifts any following bytes to the front. A header magicKey of zero marks
 * that no header is currently parsed.
 */
using Solrato.InstrumentCommunication.Trace;
using System;
using System.Runtime.InteropServices;
using System.Text;


namespace Solrato.InstrumentCommunication.Communication
{
    public class ReceivePacketBuffer
    {
        private byte[] _buffer;
        /// <summary>
        /// Marshaled size of the header structure; the payload always starts at this offset.
        /// </summary>
        private readonly int HeaderSize;
        private readonly int MaxSize;
        private PacketHeader _header;
        /// <summary>
        /// Count of valid bytes from the start of _buffer, which is also where the next receive
        /// writes.
        /// </summary>
        private int _size;
        private ArraySegment<byte> _headerBuffer;
        private UnicodeEncoding _textEncoder = new UnicodeEncoding();

        /// <summary>
        /// Host is expecting data in host byte order.
        /// Used at byte to integer conversion.
        /// </summary>
        private bool _hostByteOrderConversionNeeded;

        private byte _lastReceivedServerCounter;
        private byte _lastAcknowledgedClientCounter;
        
        
        
        public ReceivePacketBuffer()
        {
            HeaderSize = Marshal.SizeOf( _header );
            MaxSize = 2048;
            _buffer = new byte[MaxSize];
            _size = 0;
            _headerBuffer = new ArraySegment<byte>( _buffer, 0, HeaderSize );
            // Zero marks that no header has been parsed yet.
            _header.magicKey = 0;
        }
        public byte[] Buffer
        {
            get
            {
                return _buffer;
            }
        }
        public int ReceiveOffset
        {
            get
            {
                return _size;
            }
        }
        public int RemainingBytes
        {
            get
            {
                // A full buffer throws here rather than reporting zero free bytes.
                if( _size >= MaxSize )
                {
                    throw new InstrumentCommunicationException( InstrumentCommunicationExitCodes.OutOfReceiveBufferSpace, _size.ToString() );
                }
                return (MaxSize - _size);
            }
        }
        public byte LastReceivedServerCounter 
        { 
            get { return _lastReceivedServerCounter; }
            set { _lastReceivedServerCounter = value; }
        }

        public byte LastAcknowledgedClientCounter 
        { 
            get { return _lastAcknowledgedClientCounter; }
            set { _lastAcknowledgedClientCounter = value; }
        }

        public PacketHeader Header
        {
            get { return _header; }
        }

        public bool IsHostByteOrderConversionNeeded 
        { 
            get { return _hostByteOrderConversionNeeded; } 
            set { _hostByteOrderConversionNeeded = value; }
        }

        public int LinkId
        {
            get { return _header.linkId; }
        }


        /// <summary>
        /// Writes a readable trace of the current packet by type, decoding the payload only for the
        /// trace.
        /// </summary>
        public void LogInput()
        {
            switch(_header.type)
            {
                case PacketType.SPT_CONNECT_ACCEPT:
                {
                    ArraySegment<byte> data;
                    if( TryGetPacketData( out data ) )
                    {
                        ConnectionAcceptPacketData packet = new ConnectionAcceptPacketData( data );
                        if( IsHostByteOrderConversionNeeded )
                        {
                            // The payload structure has its own byte-order conversion, chosen by
                            // the same flag as the header.
                            packet.NetworkToHostOrder();
                        }

                        MyTrace.Input.WriteLine( ">Connect Accept: Version=0x{0:x} ConnectionId={1} StateFlags={2} instrumentId={3} instrumentType={4}", 
                            packet.version, packet.connectionId, packet.StateFlags.ToString(), packet.instrumentId, packet.instrumentType );
                    }
                    else
                    {
                        MyTrace.Input.WriteLine( ">Connect Accept: **Missing data" );
                    }
                }
                    break;

                case PacketType.SPT_CONNECT_REJECT:
                {
                    string text;
                    if( TryGetPacketText( out text ) )
                    {
                        MyTrace.Input.WriteLine( ">Connect Reject: {0}", text );
                    }
                    else
                    {
                        MyTrace.Input.WriteLine( ">Connect Reject** Missing exit code");
                    }
                }
                    break;

                case PacketType.SPT_ENDOFTRANSFER:
                {
                    MyTrace.Input.WriteLine( _header.linkId, "EndOfTransfer" );
                }
                    break;

                case PacketType.SPT_EXITCODE:
                {
                    string text;
                    if( TryGetPacketText( out text ) )
                    {
                        MyTrace.Input.WriteExitData( _header.linkId, "Exit code: {0}", text );
                    }
                    else
                    {
                        MyTrace.Input.WriteExitData( _header.linkId, "** Missing exit code" );
                    }
                }
                    break;

                case PacketType.SPT_STDOUT:
                {
                    string text;
                    if( TryGetPacketText( out text ) )
                    {
                        if( text.IndexOf( '\n' ) != -1 )
                        {
                            // Each line of multi-line output is logged separately, so "a\nb" gives
                            // "New : a" and then "... : b".
                            string[] lines = text.Split('\n');

                            string prefix = "New";
                            foreach( string line in lines )
                            {
                                MyTrace.Input.WriteLine( _header.linkId, "{0} : {1}", prefix, line );
                                prefix = "...";
                            }
                        }
                        else
                        {
                            MyTrace.Input.WriteLine( _header.linkId, text );
                        }
                    }
                    else
                    {
                        MyTrace.Input.WriteExitData( _header.linkId, "** Missing output" );
                    }
                }
                    break;

                case PacketType.SPT_BINARYOUT0:
                case PacketType.SPT_BINARYOUT1:
                case PacketType.SPT_BINARYOUT2:
                case PacketType.SPT_BINARYOUT3:
                case PacketType.SPT_BINARYOUT4:
                case PacketType.SPT_BINARYOUT5:
                case PacketType.SPT_BINARYOUT6:
                case PacketType.SPT_BINARYOUT7:
                case PacketType.SPT_BINARYOUT8:
                case PacketType.SPT_BINARYOUT9:
                {
                    // The printed number is the type's numeric value minus 68.
                    MyTrace.Input.WriteLine( _header.linkId, "Binary({0}) : length = {1}", (byte)((byte)_header.type - 68), _header.length );
                }
                    break;
                
            }
        }

        /// <summary>
        /// Counts leading bytes equal to 73 and moves the rest down: with size 10 and two such
        /// bytes first, 8 bytes move to offset 0 and the size becomes 8.
        /// </summary>
        internal void DropPacketPaddingFromBufferStart()
        {
            int i = 0;
            for( ; i < _size; i++ )
            {
                if( _buffer[i] != 73 ) break;
            }

            if( i <= 0 )
            {
                return;
            }

            int offset = i;
            System.Buffer.BlockCopy( _buffer, i, _buffer, 0, _size - offset );
            _size -= offset;
        }

        public bool IsFullPacketReceived()
        {
            // When a header is already parsed but the payload is incomplete, returns without
            // re-parsing or dropping padding.
            if( _header.magicKey != 0 && _header.length + HeaderSize > _size )
            {
                return false;
            }

            DropPacketPaddingFromBufferStart();

            if( _size < HeaderSize )
            {
                return false;
            }

            // Pins the buffer so Marshal can read the header structure from its address, and frees
            // the handle right after.
            GCHandle handle = GCHandle.Alloc( _buffer, GCHandleType.Pinned );
            _header = (PacketHeader) Marshal.PtrToStructure( handle.AddrOfPinnedObject(), typeof( PacketHeader ) );
            handle.Free();
            // The header itself reports whether its fields are in host order, so conversion
            // happens only when needed.
            if( !_header.IsHostByteOrder() )
            {
                _header.NetworkToHostOrder();
            }

            // Checked after byte-order conversion, so a misaligned or corrupt stream fails here.
            if( _header.magicKey != 0x01020304u )
            {
                throw new InstrumentCommunicationException( InstrumentCommunicationExitCodes.InvalidPacketMagicKey, _header.magicKey.ToString() );
            }

            // The header is kept with a nonzero magicKey, so later calls short-circuit at the top
            // until enough bytes arrive.
            if( _header.length + HeaderSize > _size )
            {
                return false;
            }
            // Counters are recorded only from complete packets.
            _lastAcknowledgedClientCounter = _header.clientCounter;
            _lastReceivedServerCounter = _header.serverCounter;

            if( MyTrace.PacketInfo.IsEnabled )
            {
                MyTrace.PacketInfo.WriteLine( _header.linkId, "<In  {0:X02},{1:X02},{2},{3}", _header.clientCounter, _header.serverCounter, _header.type.ToString(), _header.length );
            }
            if( MyTrace.Input.IsEnabled )
            {
                LogInput();
            }
            return true;
        }

        public bool TryGetPacketData( out ArraySegment<byte> data )
        {
            // Succeeds when the bytes buffered after the header cover the header's length.
            if( (_header.length <= (_size - HeaderSize) ) )
            {
                data = new ArraySegment<byte>( _buffer, HeaderSize, _header.length);
                return true;
            }

            data = new ArraySegment<byte>();
            return false;
        }

        public bool TryGetPacketText( out string text )
        {
            if( (_header.length <= (_size - HeaderSize) ) )
            {
                // Decodes the length bytes as UTF-16 text with UnicodeEncoding.
                text = _textEncoder.GetString( _buffer, HeaderSize, _header.length  );
                return true;
            }
            else
            {
                text = "";
                return false;
            }
        }


        /// <summary>
        /// This is removing the packet from the buffer but keeping the rest of the data intact.
        /// </summary>
        public void RemovePacketFromBuffer()
        {
            // Does nothing unless the whole current packet is buffered.
            if( _size >= (HeaderSize + _header.length) )
            {
                int startOfPadding = HeaderSize + _header.length;

                int i = startOfPadding;

                // Also skips padding bytes that follow the packet.
                for( ; i < _size; i++ )
                {
                    if( _buffer[i] != 73 ) break;
                }


                int dest = 0;

                // For example, with HeaderSize 16, length 20, size 100 and two padding bytes, i is
                // 38, the remaining 62 bytes move to the front and the size becomes 62.
                for( int src = i; src < _size; src++ )
                {
                    _buffer[dest] = _buffer[src];
                    dest++;
                }
                _size -= i;
                // Resets the sentinel so the next IsFullPacketReceived parses a fresh header.
                _header.magicKey = 0;
            }
        }


        public void UpdateReceiveBuffer( int bytesReceived )
        {
            // If more bytes are reported than there is free space, it throws and leaves the size
            // unchanged.
            if( bytesReceived > (MaxSize - _size) )
            {
                throw new InstrumentCommunicationException( InstrumentCommunicationExitCodes.ReceiveBufferOverrun, bytesReceived.ToString() + " > " + (MaxSize - _size).ToString() );
            }
            _size += bytesReceived;
        }

        /// <summary>
        /// Forgets the contents and the parsed header without zeroing the array.
        /// </summary>
        public void Clear()
        {
            _header.magicKey = 0;
            _size = 0;
        }
    }
}
