using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace Solrato.InstrumentCommunication.Communication
{
    /// <summary>
    /// One outgoing packet: header followed by its data in a single buffer. The header fields are
    /// kept in host order and written into the buffer, in network order, by PrepareToSend.
    /// </summary>
    public class PacketBuffer
    {
        public static readonly int MaxPacketDataSize = Settings.MaxPacketLength - Settings.PacketHeaderSize;

        private PacketHeader _header;
        private readonly byte[] _buffer = new byte[Settings.MaxPacketLength];
        private int _size = Settings.PacketHeaderSize;
        private int _sendOffset;
        private bool _isNetworkByteOrder;
        private string _debugInfo;

        public PacketBuffer(PacketType type, ushort linkId)
        {
            _header.magicKey = PacketHeader.MagicKey;
            _header.type = type;
            _header.linkId = linkId;
        }

        public PacketType Type => _header.type;

        public byte PacketCounter => _header.clientCounter;

        public byte AcknowledgedServerPacketCounter => _header.serverCounter;

        /// <summary>
        /// A plain ACK reuses the current client counter, so it takes no slot in the send window.
        /// </summary>
        public bool IsPacketCounterUpdateNeeded => _header.type != PacketType.CPT_ACK;

        public byte[] Buffer => _buffer;

        public int SendOffset => _sendOffset;

        public int RemainingSendSize => _size - _sendOffset;

        public void UpdateSendOffset(int bytesSent)
        {
            if (bytesSent > RemainingSendSize)
            {
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.TooManyBytesSent, bytesSent + " > " + RemainingSendSize);
            }
            _sendOffset += bytesSent;
        }

        /// <summary>
        /// Text goes as UTF-16 little endian, the form ReceivePacketBuffer reads.
        /// </summary>
        public void AddText(string text)
        {
            var bytes = Encoding.Unicode.GetBytes(text);
            AddData(bytes, bytes.Length);
        }

        public void AddData(byte[] data, int length)
        {
            if (_header.length + length > MaxPacketDataSize)
            {
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.MaxPacketLengthExceeded, (_header.length + length).ToString(CultureInfo.InvariantCulture));
            }
            Array.Copy(data, 0, _buffer, Settings.PacketHeaderSize + _header.length, length);
            _header.length += (ushort)length;
            _size = Settings.PacketHeaderSize + _header.length;
        }

        /// <summary>
        /// Adds the connection data in network order, zero filled up to minimumDataSize bytes.
        /// </summary>
        internal void AddData(ConnectionPacketData packetData, int minimumDataSize)
        {
            packetData.HostToNetworkOrder();
            var bytes = new byte[Math.Max(Marshal.SizeOf(typeof(ConnectionPacketData)), minimumDataSize)];
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(packetData, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            AddData(bytes, bytes.Length);
        }

        /// <summary>
        /// Sets the counters and writes the header in network order; the packet is then sent from
        /// offset 0.
        /// </summary>
        public void PrepareToSend(byte clientCounter, byte acknowledgedServerCounter)
        {
            _header.clientCounter = clientCounter;
            _header.serverCounter = acknowledgedServerCounter;
            var networkHeader = _header;
            networkHeader.HostToNetworkOrder();
            WriteHeader(networkHeader);
            _size = Settings.PacketHeaderSize + _header.length;
            _sendOffset = 0;
            _isNetworkByteOrder = true;
        }

        /// <summary>
        /// Pads with the padding byte up to the next multiple; the receiver skips it.
        /// </summary>
        public void PadPacketSizeToMultipleOf(int multiple)
        {
            var paddedSize = (_size + multiple - 1) / multiple * multiple;
            if (paddedSize > _buffer.Length)
            {
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.OverflowWhenPaddingPacket, paddedSize.ToString(CultureInfo.InvariantCulture));
            }
            for (var i = _size; i < paddedSize; i++)
            {
                _buffer[i] = Settings.PacketPaddingByte;
            }
            _size = paddedSize;
        }

        public PacketBuffer Clone()
        {
            var clone = new PacketBuffer(_header.type, _header.linkId)
            {
                _header = _header,
                _size = _size,
                _sendOffset = _sendOffset,
                _isNetworkByteOrder = _isNetworkByteOrder,
                _debugInfo = _debugInfo
            };
            System.Buffer.BlockCopy(_buffer, 0, clone._buffer, 0, _buffer.Length);
            return clone;
        }

        /// <summary>
        /// Undoes PrepareToSend and any padding, so the packet can be prepared again.
        /// </summary>
        public void ChangeToHostByteOrderIfNeeded()
        {
            if (!_isNetworkByteOrder)
            {
                return;
            }
            WriteHeader(_header);
            _size = Settings.PacketHeaderSize + _header.length;
            _sendOffset = 0;
            _isNetworkByteOrder = false;
        }

        public void DebugAddInfo(int linkId, string info)
        {
            _debugInfo = string.Format(CultureInfo.InvariantCulture, "Link {0}: {1}", linkId, info);
        }

        public string GetDebugInfo()
        {
            return _header.GetDebugDump() + (_debugInfo == null ? "" : " " + _debugInfo);
        }

        private void WriteHeader(PacketHeader header)
        {
            var handle = GCHandle.Alloc(_buffer, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(header, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
