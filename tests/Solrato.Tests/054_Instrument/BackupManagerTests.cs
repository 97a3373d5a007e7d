using System;
using System.IO;
using System.Text;
using Solrato.Platform20.Control.InstrumentManagement.Internals;
using Solrato.Platform20.Control.InstrumentManagement.Utilities;
using Xunit;

namespace Solrato.Tests.InstrumentManagement
{
    /// <summary>
    /// The usage and error log backups (054): the previous file is kept as ".bak" until the new
    /// content is written, so a failed backup leaves the last good copy there.
    /// </summary>
    public class BackupManagerTests
    {
        private sealed class FailingSource : IBackupSource
        {
            public bool Dirty => true;
            public string GetBackupData() => throw new IOException("The disk is full.");
        }

        [Fact]
        public void ASecondFailedBackupKeepsTheLastGoodCopy()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // An earlier backup failed after moving the good file aside: the .bak holds it and
                // the main file is partial.
                var fileName = Path.Combine(folder, "ErrorLog.txt");
                File.WriteAllText(fileName + ".bak", "good");
                File.WriteAllText(fileName, "par");

                Assert.False(BackupManager.TryBackupContentToFile(fileName, FileUtilities.Default, new FailingSource(), Encoding.UTF8, out _));

                Assert.Equal("good", File.ReadAllText(fileName + ".bak"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
