/*
 * Checks two SecureString values for equal content. It copies each into an unmanaged Unicode
 * buffer, compares the buffers one UTF-16 unit at a time, and zeroes and frees both buffers in a
 * finally block whatever the outcome.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Solrato.Platform20.Common.SecurityManagement
{
    /// <summary>
    /// Compares two secure strings by content in unmanaged memory that is cleared afterwards, so
    /// no plain-text copy is left in managed memory.
    /// </summary>
    public static class SecureStringEquality
    {
        public static bool AreEqual(SecureString a, SecureString b)
        {
            // The same reference, including both null, counts as equal without copying anything.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            if (a == null || b == null || a.Length != b.Length)
            {
                return false;
            }

            IntPtr pa = IntPtr.Zero;
            IntPtr pb = IntPtr.Zero;
            try
            {
                pa = Marshal.SecureStringToGlobalAllocUnicode(a);
                pb = Marshal.SecureStringToGlobalAllocUnicode(b);
                bool equal = true;
                // The loop does not stop at the first difference, so every character is read; the
                // equal-length check above keeps both reads in range.
                for (int i = 0; i < a.Length; i++)
                {
                    // Offsets are in bytes, two per character: i = 3 reads bytes 6 and 7 of each
                    // buffer.
                    if (Marshal.ReadInt16(pa, i * 2) != Marshal.ReadInt16(pb, i * 2))
                    {
                        equal = false;
                    }
                }

                return equal;
            }
            finally
            {
                if (pa != IntPtr.Zero)
                {
                    Marshal.ZeroFreeGlobalAllocUnicode(pa);
                }

                if (pb != IntPtr.Zero)
                {
                    Marshal.ZeroFreeGlobalAllocUnicode(pb);
                }
            }
        }
    }
}
