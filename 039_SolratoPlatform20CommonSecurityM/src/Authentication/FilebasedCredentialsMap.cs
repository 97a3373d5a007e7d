/*
 * Stores one credential pair in a single file. The user name and the password are each encrypted
 * with the current Windows user's data protection key and written as length-prefixed strings. No
 * key is stored: GetMapping returns the stored pair for any key, and MappingExists reports whether
 * reading and decrypting that pair succeeds. RemoveMapping deletes the file. Reading only works
 * under the Windows account that wrote the file, because encryption uses the CurrentUser scope.
 */
using System;
using System.IO;
using Solrato.Platform20.Common.SecurityManagement.Encryption;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
    public class FilebasedCredentialsMap : ICredentialsMap
    {
        private readonly string _filePath;

        public FilebasedCredentialsMap(string path)
        {
            _filePath = path ?? throw new ArgumentNullException(nameof(path));
        }

        public void AddMapping(UserCredentials key, UserCredentials value)
        {
            // This method is not secure, but the file should be saved by a GPO, making it not accessible
            // to web-apps acting for users.
            EnsureDirectoryExists();
            using (var stream = new BinaryWriter(File.OpenWrite(_filePath)))
            {
                // The write order, user name then password, must match the read order in
                // GetMapping.
                stream.Write(UserAndComputerSpecificEncryption.EncryptStringForCurrentComputerUserCombo(value.UserName));
                stream.Write(
                    UserAndComputerSpecificEncryption.EncryptStringForCurrentComputerUserCombo(value.CleartextPassword));
            }
        }

        /// <summary>
        /// All input is currently ignored.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public UserCredentials GetMapping(UserCredentials key)
        {
            if (!File.Exists(_filePath))
            {
                // The key is used only for this message; it takes no part in finding a mapping.
                throw new ArgumentOutOfRangeException("Did not find a mapping for user " + key.UserName + ".");
            }
            using (var stream = new BinaryReader(File.OpenRead(_filePath)))
            {
                // ReadString expects the length-prefixed strings written by BinaryWriter. A short
                // file throws EndOfStreamException, and data written by another account fails
                // decryption.
                var userName = UserAndComputerSpecificEncryption.DecryptStringForCurrentComputerUserCombo(stream.ReadString());
                var password = UserAndComputerSpecificEncryption.DecryptStringForCurrentComputerUserCombo(stream.ReadString());
                // The cleartext password is wrapped into a SecureString, which the UserCredentials
                // constructor copies.
                return new UserCredentials(userName, SecureStringTranslator.StringToSecureString(password));
            }
        }

        /// <summary>
        /// All input is currently ignored.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any exception results in a failure retunring false.")]
        public bool MappingExists(UserCredentials key)
        {
            try
            {
                // A missing file, unreadable data or a decryption failure under another account
                // all end in the catch and give false.
                GetMapping(key);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// All input is currently ignored.
        /// </summary>
        /// <param name="key"></param>
        public void RemoveMapping(UserCredentials key)
        {
            // Deleting the file removes the only stored pair whatever the key; when there is no
            // file this does nothing.
            if (File.Exists(_filePath))
            {
                File.Delete(_filePath);
            }
        }

        private void EnsureDirectoryExists()
        {
            var path = Path.GetDirectoryName(_filePath);
            // GetDirectoryName returns null for a root path, so there is no directory to create.
            if (path == null)
            {
                return;
            }
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
    }
}
