/*
 * GetHashableStreamFromFolders flattens folder contents into one stream, GetHash turns that stream
 * into a SHA-512 digest, and VerifyHash compares the digest byte by byte with a hash embedded as a
 * manifest resource in this assembly. Callers chain them in that order, since each step consumes
 * the previous step's output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Solrato.Platform20.Common.Integrity
{
    public static class IntegrityChecker
    {
        private const String IntegrityResource = "Hashes";

        public static Byte[] GetHash(Stream stream)
        {
            SHA512CryptoServiceProvider sha = new SHA512CryptoServiceProvider();
            return sha.ComputeHash(stream);
        }

        public static Boolean VerifyHash(Byte[] hash, String resourceName)
        {
            try
            {
                // The resource name is the namespace, the given name and ".resource", e.g.
                // "Solrato.Platform20.Common.Integrity.Hashes.resource". Its raw bytes are the
                // reference hash.
                using (Stream stream = Assembly.GetAssembly(typeof(IntegrityChecker)).GetManifestResourceStream(typeof(IntegrityChecker).Namespace + "." + resourceName + ".resource"))
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        stream.CopyTo(ms);

                        Byte[] verificationHash = ms.ToArray();
                        // Length is compared first because Zip stops at the shorter array, so a
                        // hash that is a prefix of the reference would otherwise match.
                        return hash.Length == verificationHash.Length &&
                               hash.Zip(verificationHash, (a, b) =>
                               {
                                   return a == b;
                               })
                                   .All(t => t);
                    }
                }
            }
            catch
            {
                // Any failure is rethrown as a general Exception, including a missing resource,
                // where GetManifestResourceStream returns null and CopyTo throws. A plain mismatch
                // returns false instead.
                throw new Exception("Failed to verify integrity of the specified hash. This is probably due to missing Embedded Hash Resource (done on the build server).");
            }
        }

        public static Stream GetHashableStreamFromFolders(IEnumerable<String> folders)
        {
            MemoryStream memoryStream = new MemoryStream();
            // Folders are sorted case-insensitively and every file in all their subdirectories is
            // gathered. Names ending in .dll or .exe are dropped, and the rest are sorted by file
            // name alone. OrderBy is stable, so equal names keep their folder order. For example,
            // B\a.txt comes before A\b.txt.
            foreach (String filename in folders.OrderBy(folder =>
                        {
                            return folder;
                        }, StringComparer.OrdinalIgnoreCase)
                        .SelectMany(folder =>
                        {
                            return Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories);
                        })
                        .Where(filename =>
                        {
                            return !filename.EndsWith(".dll") &&
                                   !filename.EndsWith(".exe");
                        })
                        .OrderBy(filename =>
                        {
                            return Path.GetFileName(filename);
                        }, StringComparer.OrdinalIgnoreCase))
            {
                // Each file adds its bare name followed by its contents, with no separator between
                // them.
                Byte[] nameBytes = Encoding.UTF8
                                           .GetBytes(Path.GetFileName(filename));
                memoryStream.Write(nameBytes, 0, nameBytes.Length);
                Byte[] contentBytes = File.ReadAllBytes(filename);
                memoryStream.Write(contentBytes, 0, contentBytes.Length);
            }

            // The stream is rewound so ComputeHash reads it from the start.
            memoryStream.Position = 0;
            return memoryStream;
        }
    }

    public enum HashType
    {
        Control,
        Evaluation
    }
}
