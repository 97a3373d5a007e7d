/*
 * Wraps an IInstrumentIO so that traffic passes through unchanged while the bytes moved in each
 * direction are counted, one RateMeter for reads and one for writes. Send, Receive and TryReceive
 * count bytes as the change in the packet buffer's offset across the inner call. The rate getters
 * recompute both meters lazily, only once a shared stopwatch shows at least a second. All other
 * members forward straight to the inner IInstrumentIO.
 */
using System;
using System.Diagnostics;

namespace Solrato.InstrumentCommunication.Communication
{
	/// <summary>
	/// Keeps an atomically updated running byte total and derives a rate from the difference since
	/// the previous UpdateRate call.
	/// </summary>
	internal class  RateMeter
	{
		private long _totalBytes;
		private long _lastBytes;

		/// <summary>
		/// Adding zero through Interlocked reads the 64-bit total atomically, which a plain read
		/// does not guarantee on 32-bit runtimes.
		/// </summary>
		public long TotalBytes => System.Threading.Interlocked.Add(ref _totalBytes, 0);

		public long BytesPerSecond { get; private set; }
		public long MaxBytesPerSecond { get; private set; }

		public void Add(int bytes)
		{
			System.Threading.Interlocked.Add(ref _totalBytes, bytes);
		}

		public void UpdateRate(long timePeriodMilliseconds)
		{
			var currTotal = TotalBytes;
			// A negative total means the long overflowed, so every counter and both rates restart
			// from zero.
			if (currTotal < 0) // catching wrap
			{
				Reset();
				return;
			}

			var diff = currTotal - _lastBytes;
			_lastBytes = currTotal;

			if (timePeriodMilliseconds > 0)
			{
				// Multiplying before dividing keeps sub-second precision. For example, 5000 bytes
				// over 2000 ms gives 5000 * 1000 / 2000 = 2500 bytes per second.
				BytesPerSecond = diff * 1000 / timePeriodMilliseconds;
				if (BytesPerSecond > MaxBytesPerSecond)
					MaxBytesPerSecond = BytesPerSecond;
			}
			else
			{
				BytesPerSecond = 0;
			}
		}

		public void Reset()
		{
			System.Threading.Interlocked.Exchange(ref _totalBytes, 0);
			_lastBytes = 0;
			BytesPerSecond = 0;
			MaxBytesPerSecond = 0;
		}
	}

	internal class MeasureInstrumentIO
		: IInstrumentIO
		, ICommunicationMeter
	{
		private readonly IInstrumentIO _io;
		private RateMeter _read = new RateMeter();
		private RateMeter _write = new RateMeter();

		private Stopwatch _stopwatch = new Stopwatch();

		public MeasureInstrumentIO(IInstrumentIO io)
		{
			_io = io;
			_stopwatch.Start();
		}

		private void UpdateRates()
		{
			var elapsed = (int)_stopwatch.ElapsedMilliseconds;
			// Until a second has passed, the rate getters return the previous values, which start
			// at zero.
			if (elapsed < 1000)
				return;

			_read.UpdateRate(elapsed);
			_write.UpdateRate(elapsed);
			// Restarting here makes the next interval begin where this one ended, in step with
			// each meter's _lastBytes.
			_stopwatch.Restart();
		}

		#region ICommunicationMeter implementation

		public long ReadBytes => _read.TotalBytes;
		public long WrittenBytes => _write.TotalBytes;
		public long ReadBytesPerSecond { get { UpdateRates(); return _read.BytesPerSecond; } }
		public long WrittenBytesPerSecond { get { UpdateRates();  return _write.BytesPerSecond; } }
		public long MaxReadBytesPerSecond { get { UpdateRates(); return _read.MaxBytesPerSecond; } }
		public long MaxWrittenBytesPerSecond { get { UpdateRates(); return _write.MaxBytesPerSecond; } }

		/// <summary>
		/// The stopwatch keeps running, so the first rate after a reset divides the bytes counted
		/// since the reset by an interval that may have started earlier.
		/// </summary>
		public void Reset()
		{
			_read.Reset();
			_write.Reset();
		}

		#endregion // ICommunicationMeter

		#region IInstrumentIO implementation

		public void Send(PacketBuffer packet)
		{
			var orgOffset = packet.SendOffset;
			_io.Send(packet);
			// Counting the advance of SendOffset means a partial send adds only the bytes actually
			// sent.
			_write.Add(packet.SendOffset - orgOffset);
		}

		public void Receive(ReceivePacketBuffer packetBuffer)
		{
			var orgOffset = packetBuffer.ReceiveOffset;
			_io.Receive(packetBuffer);
			_read.Add(packetBuffer.ReceiveOffset - orgOffset);
		}

		public bool TryReceive(ReceivePacketBuffer packetBuffer, out Exception failureException)
		{
			var orgOffset = packetBuffer.ReceiveOffset;
			var success = _io.TryReceive(packetBuffer, out failureException);
			// Bytes are added even when TryReceive fails, since the offset may have advanced
			// before the failure.
			_read.Add(packetBuffer.ReceiveOffset - orgOffset);

			return success;
		}

		public bool ReceiveConnectReply(ReceivePacketBuffer packetBuffer)
		{
			var success = _io.ReceiveConnectReply(packetBuffer);
			// Unlike the other receives, this adds the full ReceiveOffset after the call rather
			// than its change.
			_read.Add(packetBuffer.ReceiveOffset);
			return success;
		}

		public bool TryConnect(InstrumentAddress address, int timeoutMillis)
		{
			return _io.TryConnect(address, timeoutMillis);
		}

		public void ReSynchronize()
		{
			_io.ReSynchronize();
		}

		public void Close()
		{
			_io.Close();
		}

		public int SendTimeout
		{
			get { return _io.SendTimeout; }
			set { _io.SendTimeout = value; }
		}

		public int ReceiveTimeout
		{
			get { return _io.ReceiveTimeout; }
			set { _io.ReceiveTimeout = value; }
		}

		public byte MaxPendingAckPackets { get { return _io.MaxPendingAckPackets; } }

		public int GetConnectReplyTimeout()
		{
			return _io.GetConnectReplyTimeout();
		}

		public int GetDefaultReceiveTimeout()
		{
			return _io.GetDefaultReceiveTimeout();
		}

		public int GetConnectSendTimeout()
		{
			return _io.GetConnectSendTimeout();
		}

		public int GetDefaultSendTimeout()
		{
			return _io.GetDefaultSendTimeout();
		}
		public int SendPollInterval
		{
			get { return _io.SendPollInterval; }
		}

		public void ResetSend()
		{
			_io.ResetSend();
		}
		#endregion // IInstrumentIO
	}
}
