using System;
using System.Runtime.InteropServices;

namespace Solrato.CompoundFile.IO
{
    /// <summary>
    /// The <b>ILockBytes</b> interface provides a low level abstraction
    /// for <see cref="IStorage"/> implementations to read and write raw bytes.
    /// <para>
    /// <b>Required Namespace(s):</b> System.Runtime.InteropServices
    /// </para>
    /// <para>
    /// <b>See Also:</b> <see cref="IStorage"/>
    /// </para>
    /// </summary>
    [ComImport]
    [Guid("0000000a-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ILockBytes
    {
        /// <summary>
        /// With an IUnknown-based COM interface, calls go through vtable slots in declaration
        /// order, so inserting or reordering members here changes which native method each call
        /// reaches.
        /// </summary>
        void ReadAt(long ulOffset, [Out] byte[] pv, [In] Int32 cb, IntPtr pcbRead);
        /// <summary>
        /// cb is the number of bytes to write from pv.
        /// </summary>
        void WriteAt(long ulOffset, byte[] pv, [In] Int32 cb, IntPtr pcbWritten);
        void Flush();
        void SetSize(long libNewSize);
    }
}
