/*
 * Converts between SecureString and a plain string. The conversion to string copies through
 * unmanaged Unicode memory, which is zeroed and freed afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Solrato.Platform20.Common.Formatting
{
    public static class SecureStringTranslator
    {
        public static string SecureStringToString(SecureString secureString)
        {
            IntPtr valuePtr = IntPtr.Zero;

            try
            {
                valuePtr = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                return Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                // This runs even when marshalling throws, and the buffer is zeroed before it is
                // freed.
                Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }

        public static SecureString StringToSecureString(string str)
        {
            if (str == null)
            {
                throw new ArgumentNullException(nameof(str));
            }

            var secureString = new SecureString();

            // Characters are appended one at a time, and the returned SecureString is left
            // writable.
            foreach (var chr in str.ToCharArray())
            {
                secureString.AppendChar(chr);
            }
            return secureString;
        }
    }
}
