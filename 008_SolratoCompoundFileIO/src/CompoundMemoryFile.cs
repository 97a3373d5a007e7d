using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Solrato.CompoundFile.IO
{
    /// <summary>
    /// A compound file held in global memory. The ILockBytes owns that memory and is released in
    /// Close.
    /// </summary>
    public class CompoundMemoryFile : CompoundFileBase
    {
        private ILockBytes _memoryStorageBytes;

        [DllImport("Ole32.dll")]
        internal static extern HRESULT CreateILockBytesOnHGlobal(IntPtr hGlobal, bool fDeleteOnRelease, out ILockBytes ppLkbyt);

        [DllImport("Ole32.dll")]
        internal static extern HRESULT StgOpenStorageOnILockBytes(ILockBytes lockbytes, IStorage pstgPriority, STGM grfMode, IntPtr snbExclude, int reserved, out IStorage storage);

        [DllImport("ole32.DLL")]
        internal static extern int StgIsStorageILockBytes(ILockBytes plkbyt);

        #region Constructor(s) & destructor(s)
        /// <summary>
        /// Only reached from the factories with a storage already open, hence IsOpen is set here.
        /// </summary>
        private CompoundMemoryFile(IStorage storageInterface, ILockBytes memoryStorageBytes, FileAccess access)
        {
            Instance = storageInterface;
            _memoryStorageBytes = memoryStorageBytes;
            Access = access;
            Name = "";
            IsOpen = true; // If it is create as this way, it must be open already

        }
        #endregion

        #region Factory methods
        /// <summary>
        /// Opens a compound file from a stream.
        /// </summary>
        /// <param name="stream">The stream containing the data.</param>
        /// <param name="access">The desired access of the compound file, for instance FileAccess.Read.</param>
        /// <returns>A initialized CompoundMemoryFile.</returns>
        public static CompoundMemoryFile OpenCompoundMemoryFile(Stream stream, FileAccess access)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            // CopyTo reads from the stream's current position to its end, not from its start.
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                // Disposing ms is harmless because ToArray in the next overload makes its own
                // copy.
                return OpenCompoundMemoryFile(ms, access);
            }
        }

        /// <summary>
        /// Opens a compound file from a MemoryStream.
        /// </summary>
        /// <param name="memoryStream">The memory stream containing SPR-file data.</param>
        /// <param name="access">The desired access of the compound file, for instance FileAccess.Read.</param>
        /// <returns>A initialized CompoundMemoryFile.</returns>
        public static CompoundMemoryFile OpenCompoundMemoryFile(MemoryStream memoryStream, FileAccess access)
        {
            if (memoryStream == null)
                throw new ArgumentNullException("memoryStream");

            // ToArray copies the whole buffer regardless of Position.
            return OpenCompoundMemoryFile(memoryStream.ToArray(), access);
        }

        /// <summary>
        /// Opens a compound file from a byte array containing a complete SPR-file.
        /// (I.e. the complete byte[] will be a compound file)
        /// </summary>
        /// <param name="bytes">SPR-file data.</param>
        /// <param name="access">The desired access of the compound file, for instance FileAccess.Read.</param>
        /// <returns>A initialized CompoundMemoryFile.</returns>
        public static CompoundMemoryFile OpenCompoundMemoryFile(byte[] bytes, FileAccess access)
        {
            if (bytes == null)
                throw new ArgumentNullException("bytes");

            // The bytes are copied into unmanaged memory; the array is not referenced afterwards.
            ILockBytes memoryStorageBytes = BytesToLockBytes(bytes);

            try
            {
                IStorage storageInterface = OpenCompoundFileInterface(memoryStorageBytes, access);

                Utils.DumpInterface(null, true, storageInterface);

                return new CompoundMemoryFile(storageInterface, memoryStorageBytes, access);
            }
            catch
            {
                // Releasing the lock bytes also frees the memory, since it was created with delete
                // on release.
                Marshal.ReleaseComObject(memoryStorageBytes);
                throw;
            }

        }
        #endregion

        private static ILockBytes BytesToLockBytes(byte[] bytes)
        {
            IntPtr memory = Marshal.AllocHGlobal(bytes.Length);

            if (memory == IntPtr.Zero)
                throw new Win32Exception(Marshal.GetLastWin32Error(), "Failed to allocate memory");

            Marshal.Copy(bytes, 0, memory, bytes.Length);

            ILockBytes memoryStorageBytes;
            // With fDeleteOnRelease true, the ILockBytes owns the memory from here on. On failure
            // nothing owns it, so it is freed below.
            HRESULT hr = CreateILockBytesOnHGlobal(memory, true, out memoryStorageBytes);

            if (hr != HRESULT.S_OK)
            {
                Marshal.FreeHGlobal(memory);
                throw new CompoundFileException("Failed to create lock bytes from memory", hr);
            }

            return memoryStorageBytes;
        }

        private static IStorage OpenCompoundFileInterface(ILockBytes memoryStorageBytes, FileAccess access)
        {
            // Returns 0 (S_OK) only when the bytes hold a compound file; any other value leads to
            // FileFormatException.
            if (StgIsStorageILockBytes(memoryStorageBytes) == 0)
            {
                IStorage storageInterface;

                // DIRECT mode: changes go straight into the memory without a commit step.
                HRESULT hr = StgOpenStorageOnILockBytes(memoryStorageBytes, null, Utils.FileAccessToStgm(access) | STGM.DIRECT | STGM.SHARE_EXCLUSIVE, IntPtr.Zero, 0, out storageInterface);

                if (hr == HRESULT.S_OK)
                    return storageInterface;

                throw new CompoundFileException("Could not open memory based compound storage", hr);
            }

            throw new System.IO.FileFormatException("Memory does not contain a valid CompoundFile");
        }

        #region CompoundFileBase implementations

        /// <summary>
        /// Call to explicitly close the compound file.
        /// This is needed in order to be able to continue manipulating it.
        /// </summary>
        public override void Close()
        {
            // The storage is released before the lock bytes that back it.
            base.Close();
            if (_memoryStorageBytes != null)
            {
                Marshal.ReleaseComObject(_memoryStorageBytes);
                _memoryStorageBytes = null;
            }
        }

        /// <summary>
        /// Not used for this type of CompoundFile.
        /// </summary>
        public override void Open()
        {
            // The factories return the file already open, so there is nothing left to open.
            throw new NotImplementedException();
        }
        #endregion
    }
}
