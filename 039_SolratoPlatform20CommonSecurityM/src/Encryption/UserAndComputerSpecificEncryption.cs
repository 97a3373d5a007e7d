/*
 * Encrypts and decrypts bytes and strings with Windows data protection in the CurrentUser scope
 * and without extra entropy. Only the same Windows account can decrypt the result; other accounts
 * get a CryptographicException. The string methods convert text to UTF-8 and encrypt it, then
 * Base64-encode the result so it can be stored as text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Solrato.Platform20.Common.SecurityManagement.Encryption
{
    public static class UserAndComputerSpecificEncryption
    {
        public static byte[] EncryptDataForCurrentComputerUserCombo(byte[] data)
        {
            return ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser);
        }

        public static byte[] DecryptDataForCurrentComputerUserCombo(byte[] data)
        {
            return ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser);
        }

        public static string EncryptStringForCurrentComputerUserCombo(string str)
        {
            // Round trip: UTF-8 bytes, then Protect, then Base64.
            // DecryptStringForCurrentComputerUserCombo reverses these steps in the opposite order.
            return Convert.ToBase64String(EncryptDataForCurrentComputerUserCombo(Encoding.UTF8.GetBytes(str)));
        }

        public static string DecryptStringForCurrentComputerUserCombo(string str)
        {
            return Encoding.UTF8.GetString(DecryptDataForCurrentComputerUserCombo(Convert.FromBase64String(str)));
        }
    }
}
