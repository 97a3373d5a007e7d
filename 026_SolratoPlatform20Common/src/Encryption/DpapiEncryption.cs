/*
 * Wraps Windows DPAPI to protect strings and byte arrays, with Base64 helpers for storing the
 * result as text. Strings go through UTF-8 in both directions, and no extra entropy is supplied.
 * Data protected under CurrentUser scope can be read back only under the same Windows user
 * account, so the string helpers fail for any other account.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Solrato.Platform20.Common.Encryption
{
	public static class DpapiEncryption
	{
		public static string ToEncryptedBase64String(string stringToEncrypt)
		{
			return Convert.ToBase64String(EncryptData(Encoding.UTF8.GetBytes(stringToEncrypt), DataProtectionScope.CurrentUser));
		}

		public static string DecryptFromEncryptedBase64String(string encryptedBase64String)
		{
			byte[] encryptedBytes = Convert.FromBase64String(encryptedBase64String);
			return Encoding.UTF8.GetString(DecryptData(encryptedBytes, DataProtectionScope.CurrentUser));
		}

		public static byte[] EncryptString(string stringToEncrypt)
		{
			return EncryptData(Encoding.UTF8.GetBytes(stringToEncrypt), DataProtectionScope.CurrentUser);
		}

		public static string DecryptToString(byte[] encryptedByteArray)
		{
			return Encoding.UTF8.GetString(DecryptData(encryptedByteArray, DataProtectionScope.CurrentUser));
		}

		public static byte[] EncryptData(byte[] byteArrayToEncrypt, DataProtectionScope scope)
		{
			if (byteArrayToEncrypt == null)
			{
				throw new ArgumentNullException(nameof(byteArrayToEncrypt));
			}
			// Empty input is rejected, so an empty string cannot be encrypted through the string
			// helpers either.
			if (byteArrayToEncrypt.Length == 0)
			{
				throw new ArgumentException("Byte array must have contents", nameof(byteArrayToEncrypt));
			}

			return ProtectedData.Protect(byteArrayToEncrypt, null, scope);
		}

		public static byte[] DecryptData(byte[] encryptedByteArray, DataProtectionScope scope)
		{
			if (encryptedByteArray == null)
			{
				throw new ArgumentNullException(nameof(encryptedByteArray));
			}
			if (encryptedByteArray.Length == 0)
			{
				throw new ArgumentException("Byte array must have contents", nameof(encryptedByteArray));
			}

			return ProtectedData.Unprotect(encryptedByteArray, null, scope);
		}
	}
}
