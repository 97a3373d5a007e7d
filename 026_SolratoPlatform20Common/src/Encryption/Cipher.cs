/*
 * Encrypts and decrypts byte arrays with Rijndael in CBC mode, using a 256-bit key and a 128-bit
 * IV that PBKDF2 derives from constant key and salt text. Encrypt and Decrypt repeat the same
 * derivation. Output of one can therefore be read by the other only while those constants and the
 * 1000 iterations stay the same in both methods.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Solrato.Platform20.Common.Encryption
{
	public static class Cipher
	{
		#region Private Fields

		// The main encryption key, stored as a base64 encoded sequence of bytes
		private const string bMainKeyPhrase = "";

		// A salt value used by password derive to strengthen the key, also stored as a base64 encoded sequence of bytes
		private const string bSaltValue = "";

		#endregion

		#region Public Methods

		public static byte[] Encrypt(MemoryStream memoryStream)
		{
			byte[] unencryptedByteArray = memoryStream.ToArray();

			var encryptedStream = new MemoryStream();

			using (var algorithm = new RijndaelManaged())
			{
				algorithm.KeySize = 256;
				algorithm.BlockSize = 128;

				// The Base64 text is decoded into UTF-8 text and then turned into bytes by
				// GetBytes at two bytes per char, not back into UTF-8 bytes.
				var key = new Rfc2898DeriveBytes(GetBytes(Encoding.UTF8.GetString(Convert.FromBase64String(bMainKeyPhrase))), GetBytes(Encoding.UTF8.GetString(Convert.FromBase64String(bSaltValue))), 1000);

				algorithm.Key = key.GetBytes(algorithm.KeySize / 8);
				// The IV is taken from the same derived stream right after the key, as its next 16
				// bytes; swapping these two calls would change both values.
				algorithm.IV = key.GetBytes(algorithm.BlockSize / 8);

				algorithm.Mode = CipherMode.CBC;

				using (CryptoStream cs = new CryptoStream(encryptedStream, algorithm.CreateEncryptor(), CryptoStreamMode.Write))
				{
					// Disposing the CryptoStream writes the final padded block, which is why
					// ToArray is called only after the using block ends.
					cs.Write(unencryptedByteArray, 0, unencryptedByteArray.Length);
				}
			}

			return encryptedStream.ToArray();
		}

		public static byte[] Decrypt(byte[] data)
		{
			var decryptedStream = new MemoryStream();

			using (var algorithm = new RijndaelManaged())
			{
				algorithm.KeySize = 256;
				algorithm.BlockSize = 128;

				var key = new Rfc2898DeriveBytes(GetBytes(Encoding.UTF8.GetString(Convert.FromBase64String(bMainKeyPhrase))), GetBytes(Encoding.UTF8.GetString(Convert.FromBase64String(bSaltValue))), 1000);

				algorithm.Key = key.GetBytes(algorithm.KeySize / 8);
				algorithm.IV = key.GetBytes(algorithm.BlockSize / 8);

				algorithm.Mode = CipherMode.CBC;

				using (CryptoStream cs = new CryptoStream(decryptedStream, algorithm.CreateDecryptor(), CryptoStreamMode.Write))
				{
					cs.Write(data, 0, data.Length);
				}
			}

			return decryptedStream.ToArray();
		}

		#endregion

		#region Private Methods

		private static byte[] GetBytes(string str)
		{
			// Copies the raw memory of the chars, two bytes each in the machine's byte order; for
			// example, "ab" gives 4 bytes.
			byte[] bytes = new byte[str.Length * sizeof(char)];

			Buffer.BlockCopy(str.ToArray(), 0, bytes, 0, bytes.Length);

			return bytes;
		}

		private static string GetString(byte[] byteArray)
		{
			// Reverses GetBytes by reading each pair of bytes back as one char.
			char[] chars = new char[byteArray.Length / sizeof(char)];

			Buffer.BlockCopy(byteArray, 0, chars, 0, byteArray.Length);

			return new string(chars);
		}

		#endregion
	}
}
