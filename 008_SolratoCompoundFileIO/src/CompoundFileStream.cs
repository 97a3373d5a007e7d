/*
 * Wraps one stream inside a compound-file storage, opening it lazily through the parent's storage
 * interface and releasing the underlying COM object on Close, Dispose or finalization. Reads and
 * writes always cover the whole stream. WriteAll truncates the stream and stores the data followed
 * by one extra zero byte, and the ReadAll family by default reads Size minus one byte, so a round
 * trip returns the original bytes. Text is converted with the windows-1252 encoding.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Windows;

namespace Solrato.CompoundFile.IO
{
	public class CompoundFileStream : IDisposable
	{
		public CompoundFileStorage Parent { get; protected set; }

		public IStream Instance { get; private set; }

		public string Name { get; internal set; }

		public bool IsOpen { get; private set; }

		public FileAccess Access { get; private set; }
		public CompoundFileStream(CompoundFileStorage inParent, string inStreamName, FileAccess access)
		{
			Parent = inParent;
			Name = inStreamName;
			Access = access;
		}

		/// <summary>
		/// Wraps an interface that is already open, so IsOpen starts true and Access keeps its
		/// default value.
		/// </summary>
		internal CompoundFileStream(CompoundFileStorage inParent, IStream iStream, string steamName)
		{
			Parent = inParent;
			Instance = iStream;
			Name = steamName;
			IsOpen = true;
		}

		~CompoundFileStream()
		{
			Close();
		}

		public void Open()
		{
			if (IsOpen)
			{
				return;
			}
			// On the first COMException a full collection runs and pending finalizers complete, so
			// unreferenced wrappers, whose finalizers call Close, release their hold on the same
			// element. The open is then retried once, and a second failure is rethrown through
			// ExceptionFactory.
			for (int i = 0; i < 2; i++)
			{
				try
				{
					Parent.Instance.OpenStream(Name, IntPtr.Zero, 16u | (uint)Utils.FileAccessToStgm(Access), 0u, out var ppstm);
					Instance = ppstm;
					IsOpen = true;
					Utils.DumpInterface(Name, add: true, Instance);
				}
				catch (COMException innerException)
				{
					if (i == 0)
					{
						GC.Collect();
						GC.WaitForPendingFinalizers();
						continue;
					}
					throw Utils.ExceptionFactory($"Failed to open cf stream: \"{Name}\"", innerException);
				}
				break;
			}
		}

		public void Close()
		{
			if (IsOpen)
			{
				if (Instance != null)
				{
					Utils.DumpInterface(Name, add: false, Instance);
					Marshal.FinalReleaseComObject(Instance);
					Instance = null;
				}
				IsOpen = false;
			}
		}

		public byte[] ReadAll()
		{
			return ReadAll(readLastByte: false);
		}

		public byte[] ReadAll(bool readLastByte)
		{
			Open();
			byte[] result = new byte[0];
			object bytesRead = 0;
			GCHandle gCHandle = default(GCHandle);
			try
			{
				if (Size > 0)
				{
					// The pinned box supplies the pointer where Read stores the count of bytes
					// read, and the handle is freed in finally.
					gCHandle = GCHandle.Alloc(bytesRead, GCHandleType.Pinned);
					IntPtr pv = gCHandle.AddrOfPinnedObject();
					// Example: a 6-byte stream written by WriteAll from 5 data bytes yields a
					// 5-byte array unless readLastByte is true.
					result = new byte[Size - ((!readLastByte) ? 1 : 0)];
					Instance.Seek(0L, 0, IntPtr.Zero);
					Instance.Read(result, result.Length, pv);
				}
			}
			catch (COMException innerException)
			{
				throw Utils.ExceptionFactory("ReadAll \"" + Name + "\" failure", innerException);
			}
			finally
			{
				if (gCHandle.IsAllocated)
				{
					gCHandle.Free();
				}
			}
			return result;
		}

		public string ReadAllText()
		{
			return ReadAllText(readLastByte: false);
		}

		public string ReadAllText(bool readLastByte)
		{
			Open();
			object bytesRead = 0;
			GCHandle gCHandle = default(GCHandle);
			try
			{
				if (Size > 0)
				{
					gCHandle = GCHandle.Alloc(bytesRead, GCHandleType.Pinned);
					IntPtr pv = gCHandle.AddrOfPinnedObject();
					byte[] bytes = new byte[Size - ((!readLastByte) ? 1 : 0)];
					Instance.Seek(0L, 0, IntPtr.Zero);
					Instance.Read(bytes, bytes.Length, pv);
					return Encoding.GetEncoding("windows-1252").GetString(bytes);
				}
				return "";
			}
			catch (COMException innerException)
			{
				throw Utils.ExceptionFactory("ReadAllText \"" + Name + "\" failure", innerException);
			}
			finally
			{
				if (gCHandle.IsAllocated)
				{
					gCHandle.Free();
				}
			}
		}

		public string[] ReadAllLines()
		{
			return ReadAllLines(readLastByte: false);
		}

		public string[] ReadAllLines(bool readLastByte)
		{
			// Splits only on "\n", so any "\r" stays at the line ends; with readLastByte true,
			// empty entries are dropped.
			return ReadAllText(readLastByte).Split(new string[1] { "\n" }, readLastByte ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);
		}

		public void WriteAll(byte[] arr)
		{
			Open();
			try
			{
				Instance.SetSize(0L);
				Instance.Seek(0L, 0, IntPtr.Zero);
				// The array is one byte longer than the input and its last byte stays zero, so 5
				// input bytes give a 6-byte stream.
				byte[] data = new byte[arr.Length + 1];
				Array.Copy(arr, data, arr.Length);
				Instance.Write(data, data.Length, IntPtr.Zero);
			}
			catch (COMException ex)
			{
				throw Utils.ExceptionFactory(ex.Message, ex);
			}
		}

		public void WriteAllText(string text)
		{
			Encoding encoding = Encoding.GetEncoding("windows-1252");
			byte[] arr = encoding.GetBytes(text);
			WriteAll(arr);
		}

		public long Size
		{
			get
			{
				// Needs an open Instance; the read methods here call Open before asking for Size.
				Instance.Stat(out var pstatstg, 0);
				return pstatstg.cbSize;
			}
		}

		public void Dispose()
		{
			// Finalization is suppressed only when something was open; otherwise Close would do
			// nothing anyway.
			if (IsOpen)
			{
				GC.SuppressFinalize(this);
				Close();
			}
		}
	}
}
