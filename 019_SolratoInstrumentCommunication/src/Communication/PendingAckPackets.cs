/*
 * Tracks sent packets that are waiting for acknowledgement in a fixed ring of slots, where a
 * packet's slot is its counter modulo the capacity, and gates sending through a manual-reset
 * event. AddPacket fills a slot and closes the gate once the count reaches capacity.
 * AcknowledgePacket frees slots cumulatively up to a counter and reopens the gate.
 * WaitUntilItIsPossibleToSend blocks on that gate. Slot and count changes happen under a lock on
 * the instance, while the wait happens outside it.
 */
using System;
using System.Threading;


namespace Solrato.InstrumentCommunication.Communication
{
    /// <summary>
    /// Holds packets that has not been acknowledged yet
    /// </summary>
    internal class PendingAckPackets
    {
        /// <summary>
        /// Counter c occupies slot c % _maxPendingPackets, and a null slot means the slot is free.
        /// </summary>
        private PacketBuffer[] _packets;            // Ring buffer
        private byte _maxPendingPackets = 16;
        private int _pendingPacketCount;
        private byte _lastAcknowledgedClientCounter;
        /// <summary>
        /// Starts signaled so the first sends do not block, and is reset whenever the pending count
        /// reaches capacity.
        /// </summary>
        private ManualResetEvent _sendEnabledEvent = new ManualResetEvent( true );    // When signaled it is possible to send more packets


        public byte LastAcknowledgedClientCounter 
        { 
            get { return _lastAcknowledgedClientCounter; } 
            set { _lastAcknowledgedClientCounter = value; }
        }


        public PendingAckPackets()
        {
            _packets = new PacketBuffer[ _maxPendingPackets ];
        }

        public void Clear()
        {
            lock( this )
            {
                for( int i = 0; i < _maxPendingPackets; i++ )
                {
                    _packets[i] = null;
                }

                _lastAcknowledgedClientCounter = 0;
                _pendingPacketCount = 0;
            }
            // Reopens the send gate because no packets are pending after the reset.
            _sendEnabledEvent.Set();
        }

        public void ReSize( byte newMaxPendingPackets )
        {
            if( newMaxPendingPackets == _maxPendingPackets )
            {
                return;
            }
            // Only powers of two from 2 to 128 divide 256, so the slot index stays continuous when
            // the byte counter wraps: with capacity 16, counter 255 maps to slot 15 and the next
            // counter 0 maps to slot 0.
            if( (128 != newMaxPendingPackets) && (64 != newMaxPendingPackets) && (32 != newMaxPendingPackets) && (16 != newMaxPendingPackets) && (8 != newMaxPendingPackets) && (4 != newMaxPendingPackets) && (2 != newMaxPendingPackets) )
            {
                throw new InstrumentCommunicationException( InstrumentCommunicationExitCodes.MaxPendingPacketsMustBeAnEvenTwoBase );
            }

            // Drops every pending packet and reopens the send gate before the array is replaced at
            // the new size.
            Clear();

            _maxPendingPackets = newMaxPendingPackets;
            _packets = new PacketBuffer[ _maxPendingPackets ];
        }

        public void AddPacket( byte packetIndex, PacketBuffer packet )
        {
            lock( this )
            {
                // For example, packetIndex 19 with capacity 16 lands in slot 3, and that slot is
                // still taken if counter 3 has not been acknowledged.
                byte index = (byte) (packetIndex % this._maxPendingPackets);
                if( _packets[ index ] != null )
                {
                    throw new InstrumentCommunicationException( InstrumentCommunicationExitCodes.OverwritePacketSlot );
                }
                else if( packet.Type == PacketType.CPT_ACK )
                {
                    // Acknowledgement packets are never held for acknowledgement themselves.
                    throw new InstrumentCommunicationException( InstrumentCommunicationExitCodes.AckNotAllowed );
                }

                _packets[ index ] = packet;
                _pendingPacketCount++;
                if( this._pendingPacketCount >= this._maxPendingPackets )
                {
                    this._sendEnabledEvent.Reset();
                }
            }
        }

        public void AcknowledgePacket( byte packetCounter )
        {
            lock( this )
            {
                byte index = (byte) (packetCounter % this._maxPendingPackets);
                // Byte subtraction wraps, so when the last acknowledged counter is 254, counter 1
                // gives a distance of 3.
                byte counterDistance = (byte) (packetCounter - this._lastAcknowledgedClientCounter);
                // Acknowledgement is cumulative: a gap greater than one is closed by recursing on
                // each earlier counter first. With the last at 3 and an acknowledgement of 6,
                // counters 4, 5 and then 6 are cleared in that order.
                if( ((this._pendingPacketCount > 0) && (counterDistance > 1)) )
                {
                    if( counterDistance > this._maxPendingPackets )
                    {
                        // Also catches counters just behind the last one, which wrap to large
                        // distances: with the last at 5, counter 4 gives 255.
                        throw new InstrumentCommunicationException( InstrumentCommunicationExitCodes.AckOrderOutOfSequence );
                    }
                    AcknowledgePacket( (byte) (packetCounter - 1) );
                }

                // Handles a duplicate acknowledgement, including one already consumed by a
                // recursive call.
                if( this._lastAcknowledgedClientCounter == packetCounter )
                {
                    return;
                }
                
                // An empty slot only advances the last counter and leaves the count unchanged.
                if( this._packets[index] != null )
                {
                    if( this._packets[index].PacketCounter != packetCounter )
                    {
                        // The slot is held by a different counter that maps to the same index.
                        throw new InstrumentCommunicationException( InstrumentCommunicationExitCodes.UnexpectedPacketIndex, string.Format( "{0} != {1}", this._packets[index].PacketCounter, packetCounter ) );
                    }
                    this._packets[index] = null;
                    this._pendingPacketCount--;
                }
                this._lastAcknowledgedClientCounter = packetCounter;
                if( this._pendingPacketCount < this._maxPendingPackets )
                {
                    this._sendEnabledEvent.Set();
                }
            }
        }

        public PacketBuffer GetPacket( int packetCounter ) 
        {
            lock( this )
            {
                // An int counter is reduced modulo the capacity, and the result is null for a free
                // slot.
                byte index = (byte) (packetCounter % this._maxPendingPackets);
                return this._packets[index];
            }
        }

        public bool IsFull()
        {
            lock( this )
            {
                return (this._pendingPacketCount >= this._maxPendingPackets);
            }
        }

        public int Count 
        { 
            get { return _pendingPacketCount; }
        }

        public byte MaxPendingPackets 
        { 
            get { return _maxPendingPackets; }
        }

        public WaitHandle PossibleToSendEvent 
        { 
            get { return _sendEnabledEvent; }
        }

        
        /// <summary>
        /// Blocking until server has acknowledged enough packets for space to send more packets.
        /// </summary>
        public void WaitUntilItIsPossibleToSend()
        {
            // Recomputes the event from the count under the lock, then waits outside it so
            // AcknowledgePacket can take the lock and set the event.
            lock( this )
            {
                if( this._pendingPacketCount >= this._maxPendingPackets )
                {
                    _sendEnabledEvent.Reset();
                }
                else
                {
                    _sendEnabledEvent.Set();
                }
            }
            _sendEnabledEvent.WaitOne();
        }

    }
}
