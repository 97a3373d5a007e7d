/*
 * Hashes real temporary folders to show that the folder hash ignores the order the folders are
 * given in and which sub-folder holds a file. It also shows the hash changes with file content,
 * and that a folder check without an embedded hash fails.
 */
using System;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Integrity;
using Xunit;

namespace Solrato.Tests.Integrity
{
    /// <summary>
    /// The folder hash behind the integrity check: independent of folder order and sub-folder,
    /// changed by content; and the check itself, which needs the hash the build server embeds.
    /// </summary>
    public class IntegrityCheckTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own random folder, created in the constructor and deleted with all
        /// its contents in Dispose.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "SolratoIntegrity_" + Guid.NewGuid().ToString("N"));

        public IntegrityCheckTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "a", "sub"));
            Directory.CreateDirectory(Path.Combine(root, "b"));
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private byte[] Hash(params string[] folders)
        {
            using (var stream = IntegrityChecker.GetHashableStreamFromFolders(folders.Select(f => Path.Combine(root, f))))
            {
                return IntegrityChecker.GetHash(stream);
            }
        }

        [Fact]
        public void FolderHash_IgnoresOrderAndPlaceButNotContent()
        {
            File.WriteAllText(Path.Combine(root, "a", "sub", "one.txt"), "1");
            File.WriteAllText(Path.Combine(root, "b", "two.txt"), "2");
            byte[] first = Hash("a", "b");

            // 64 bytes is a 512-bit hash.
            Assert.Equal(64, first.Length);
            Assert.Equal(first, Hash("b", "a"));

            // Moving one.txt from a/sub up into a keeps the hash, so the hashed stream does not
            // depend on the sub-folder path.
            File.Move(Path.Combine(root, "a", "sub", "one.txt"), Path.Combine(root, "a", "one.txt"));
            Assert.Equal(first, Hash("a", "b"));

            File.WriteAllText(Path.Combine(root, "b", "two.txt"), "3");
            Assert.NotEqual(first, Hash("a", "b"));
        }

        [Fact]
        public void FolderCheck_WithoutEmbeddedHash_Throws()
        {
            var check = new FolderIntegrityCheck("Hashes", new[] { Path.Combine(root, "b") });

            // Assert.Throws matches the exact Exception type only, not a subclass.
            var error = Assert.Throws<Exception>(() => check.VerifyIntegrity());
            Assert.Contains("Embedded Hash Resource", error.Message);
        }
    }
}
