/*
 * Shares one TData value between processes through named kernel objects: a manual-reset event
 * flags whether data is present, a named reader/writer lock guards access, and a memory-mapped
 * area holds the bytes written and read by caller-supplied delegates. Processes that pass the same
 * name reach the same three objects. Setting and clearing take the writer lock and reading takes
 * the reader lock, and each operation gives up with false when its lock is not acquired within the
 * timeout. The presence flag is kept apart from the bytes, so clearing resets only the flag.
 */
using System;
using System.IO.MemoryMappedFiles;
using System.Threading;

namespace Solrato.Platform20.Common.Concurrency
{
	public sealed class InterProcessSharedDataSpace<TData> : IDisposable
	{
		private bool disposedValue;

		private const string EventPostfix = "InterProcessSharedDataSpace" + "_Event" + "{EBFD2F2F-A064-4F65-AF72-2261A8344BC3}";

		private const string LockPostfix = "InterProcessSharedDataSpace" + "_Mutex" + "{EBFD2F2F-A064-4F65-AF72-2261A8344BC3}";

		private const string AreaPostfix = "InterProcessSharedDataSpace" + "_Area" + "{EBFD2F2F-A064-4F65-AF72-2261A8344BC3}";

		private InterProcessReaderWriterLock _dataLock;
		private EventWaitHandle _dataExistsEvent;
		private MemoryMappedFile _dataArea;
		private DataRead<TData> _reader;
		private DataWrite<TData> _writer;

		public InterProcessSharedDataSpace(string name, long dataMaxSizeInBytes, DataRead<TData> reader, DataWrite<TData> writer)
		{
			// Each object's name is the caller's name plus a fixed suffix; the event starts unset
			// when this call creates it.
			_dataExistsEvent = new EventWaitHandle(false, EventResetMode.ManualReset, name + EventPostfix);
			_dataLock = new InterProcessReaderWriterLock(name + LockPostfix);
			_dataArea = MemoryMappedFile.CreateOrOpen(name + AreaPostfix, dataMaxSizeInBytes, MemoryMappedFileAccess.ReadWrite);

			_reader = reader;
			_writer = writer;
		}

		private bool DataExists
		{
			get
			{
				// A zero timeout polls the manual-reset event without blocking and without
				// clearing it.
				return _dataExistsEvent.WaitOne(TimeSpan.Zero);
			}
		}

		public bool TrySet(TData data, TimeSpan timeout)
		{
			if (!_dataLock.AcquireWriterLock(timeout))
				return false;

			// The flag is raised before the bytes are written while the writer lock is held; if
			// the writer delegate throws, the flag is reset and the exception rethrown, and the
			// lock is released in both cases.
			if (!_dataExistsEvent.Set())
			{
				_dataLock.ReleaseWriterLock();
				return false;
			}

			try
			{
				using (var viewStream = _dataArea.CreateViewStream())
				{
					_writer(viewStream, data);
				}
				return true;
			}
			catch
			{
				_dataExistsEvent.Reset();
				throw;
			}
			finally
			{
				_dataLock.ReleaseWriterLock();
			}
		}

		public bool TryClear(TimeSpan timeout)
		{
			if (!_dataLock.AcquireWriterLock(timeout))
				return false;

			// Only the presence flag is cleared; the bytes in the mapping stay and are ignored by
			// TryGet and TrySetIfEmpty until the next set.
			var result = _dataExistsEvent.Reset();

			_dataLock.ReleaseWriterLock();

			return result;
		}

		/// <summary>
		/// Returns false with default(TData) when the lock times out or no data is flagged.
		/// </summary>
		public bool TryGet(TimeSpan timeout, out TData data)
		{
			if (!_dataLock.AcquireReaderLock(timeout))
			{
				data = default(TData);
				return false;
			}

			if (!DataExists)
			{
				_dataLock.ReleaseReaderLock();
				data = default(TData);
				return false;
			}

			try
			{
				using (var viewStream = _dataArea.CreateViewStream())
				{
					data = _reader(viewStream);
				}
				return true;
			}
			finally
			{
				_dataLock.ReleaseReaderLock();
			}
		}

		public bool TrySetIfEmpty(TData data, TimeSpan timeout, out TData result)
		{
			result = default(TData);
			if (!_dataLock.AcquireWriterLock(timeout))
				return false;

			try
			{
				// The check and the write happen while one writer lock is held. True is returned
				// either way: result holds the stored value when one existed, otherwise the new
				// data; only a lock timeout gives false.
				if (DataExists)
				{
					using (var viewStream = _dataArea.CreateViewStream())
					{
						result = _reader(viewStream);
					}
					return true;
				}

				using (var viewStream = _dataArea.CreateViewStream())
				{
					_writer(viewStream, data);
				}

				// Here the flag is raised only after a successful write, so a throwing writer
				// leaves it unset.
				_dataExistsEvent.Set();
				result = data;
				return true;
			}
			finally
			{
				_dataLock.ReleaseWriterLock();
			}
		}

		/// <summary>
		/// Disposes the lock, event and mapping once, and later calls do nothing; with no
		/// finalizer, these handles are released only through Dispose.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					_dataLock?.Dispose();
					_dataExistsEvent?.Dispose();
					_dataArea?.Dispose();
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}
	}
}
