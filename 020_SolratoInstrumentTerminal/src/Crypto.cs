/*
 * Turns a password of up to 32 characters into Base64 ciphertext with DES, and back again. The key
 * and IV both come from the instrument ID, so only the same ID decrypts it. Encrypt pads the text
 * with the start of SALT, and Decrypt uses that padding to spot a wrong key or changed data.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Solrato.InstrumentTerminal
{
	/// <summary>
	/// We encrypt the password with an instrument specific secret, which means that the password
	/// will only be usable on that instrument.
	/// </summary>
	internal class Crypto
	{
		/// <summary>
		/// Converts the instrument ID into an encryption key.
		/// </summary>
		private static byte[] GetKey(uint iInstrumentId)
		{
			// Hashes the decimal text of the ID. MD5 gives 16 bytes, so the modulo never wraps,
			// and the key is just the first 8 hash bytes.
			byte[] aInstrumentId = Encoding.ASCII.GetBytes(iInstrumentId.ToString());
			var cMD5CryptoServiceProvider = new MD5CryptoServiceProvider();
			byte[] cBytes = cMD5CryptoServiceProvider.ComputeHash(aInstrumentId);

			byte[] key = new Byte[8];

			for (int idx = 0;
				idx < 8;
				++idx)
			{
				key[idx] = cBytes[idx % cBytes.Length];
			}

			return key;
		}

		private const string SALT = "I have not failed. I've just found 10,000 ways that won't work.";

		 /// <summary>
		 /// Encrypts some text using an instrument specific secret.
		 /// </summary>
		 internal static string Encrypt(uint instrumentId, string text)
		 {

			 var memStream = new MemoryStream();

			 // The cut to 36 characters always leaves at least 4 SALT characters: a 32-character
			 // password gives 32 + 4. Decrypt needs at least the first 3 of them to find the
			 // padding.
			 if (text.Length > 32)
			 {
				 throw new Exception("Password too long");
			 }

			 text += SALT;
			 text = text.Substring(0, 36);

			 byte[] aText = Encoding.UTF8.GetBytes(text);

			 byte[] key = GetKey(instrumentId);
			 // The IV is the same 8 bytes as the key, so Decrypt must use this same ID for both.
			 byte[] IV = GetKey(instrumentId);

			 var aCryptor = new DESCryptoServiceProvider();
			 ICryptoTransform cEncryptor = aCryptor.CreateEncryptor(key, IV);

			 // Disposing the CryptoStream writes the last padded block, so memStream is read only
			 // after the using block ends.
			 using (var cCryptoStream = new CryptoStream(memStream, cEncryptor, CryptoStreamMode.Write))
			 {
				 cCryptoStream.Write(aText, 0, aText.Length);
			 }

			 var encryptedText = Convert.ToBase64String(memStream.ToArray());
			 return encryptedText;
		 }


		 /// <summary>
		 /// Decrypts a string using an insrument specific secret.
		 /// </summary>
		 internal static string Decrypt(uint instrumentId, string encryptedConnectionString)
		 {
			 string decryptedConnectionString;

			 try
			{
				var memStream = new MemoryStream();
				byte[] key;

				byte[] aEncryptedConnectionString = Convert.FromBase64String(encryptedConnectionString);

				key = GetKey(instrumentId);
				byte[] IV = GetKey(instrumentId);

				var aCryptor = new DESCryptoServiceProvider();
				ICryptoTransform cDecryptor = aCryptor.CreateDecryptor(key, IV);

				using (var cCryptoStream = new CryptoStream(memStream, cDecryptor, CryptoStreamMode.Write))
				{
					cCryptoStream.Write(aEncryptedConnectionString, 0, aEncryptedConnectionString.Length);
				}

				decryptedConnectionString = Encoding.UTF8.GetString(memStream.ToArray());
						
				// The last place where the first three SALT characters appear marks the start of
				// the padding. Everything after it must be a prefix of SALT, and everything before
				// it is returned.
				var saltstart = SALT.Substring(0, 3);
				var checksum = decryptedConnectionString.LastIndexOf(saltstart);

				if (checksum == -1)
				{
					throw new Exception("Bad password detected");
				}
				var foundsalt = decryptedConnectionString.Substring(checksum);
				if (SALT.StartsWith(foundsalt, StringComparison.InvariantCulture))
				{
					decryptedConnectionString = decryptedConnectionString.Substring(0, checksum);
				}
				else
				{
					throw new Exception("Password has been tampered with");
				}
			}
			catch ( Exception ex )
			{
				// Any failure here, such as bad Base64, a DES padding error or a failed salt
				// check, comes out as a single "Bad password" exception, with the cause kept as
				// its inner exception.
				throw new Exception("Bad password", ex);
			}

			 return decryptedConnectionString;
		 }
	}
}
