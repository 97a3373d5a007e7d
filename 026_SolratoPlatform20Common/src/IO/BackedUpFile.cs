using System;
using System.IO;
using System.Linq;

namespace Solrato.Platform20.Common.IO
{
    /// <summary>
    /// This class acts as a convenience layer for writing file to disk
    /// and for ensuring that the file write completes without locking
    /// the file even if the method fails.
    /// 
    /// The class does the following:
    /// 1. Stores the associated file path that is used in subsequent write attempts
    /// 2. Stores the file path from which file operations can be performed 
    /// 3. Stores a backup path from which file operations can be performed if the main file is deemed corrupt
    /// 
    /// The class first writes the file to the temporary path. If the operation completes successfully,
    /// the class copies the file to the primary file path overwriting the previously written version.
    /// 
    /// If the temporary file cannot be written successfully, the original file is untouched.
    /// </summary>
    public sealed class BackedUpFile
    {
        /// <summary>
        /// A null or whitespace path makes GetFullPath throw.
        /// </summary>
        public BackedUpFile(string filePath)
        {
            // Only FilePath is trimmed and made absolute. The backup and temporary paths use the
            // raw argument, so relative paths are resolved against the current directory each time
            // they are used.
            FilePath = Path.GetFullPath(filePath?.Trim());

            //Define the file path that will used as a backup if something happens to the FilePath object
            BackupFilePath = filePath + ".bak";

            //Define the file path that will be used to store operations that are in progress
            TemporaryFilePath = filePath + ".tmp";
        }

        public string FilePath { get; }
        public string BackupFilePath { get; }
        public string TemporaryFilePath { get; }

        public bool FileOrBackupExists => FileExists || BackupFileExists;
        private bool FileExists => File.Exists(FilePath);
        private bool BackupFileExists => File.Exists(BackupFilePath);
        private bool TemporaryFileExists => File.Exists(TemporaryFilePath);

        /// <summary>
        /// The main file is tried first and the backup second. Any exception from the reader counts
        /// as corruption and moves on to the next file.
        /// </summary>
        public TResult Read<TResult>(Func<Stream, TResult> reader)
        {
            if (FileExists && TryRead(FilePath, reader, out var result))
            {
                return result;
            }

            if (BackupFileExists && TryRead(BackupFilePath, reader, out result))
            {
                return result;
            }
            // This is thrown when neither file exists and also when every file that exists fails
            // to read.
            throw new FileNotFoundException("Did not find file nor backup, or existing files were all corrupt", FilePath);
        }

        public void Write(Action<Stream> writer)
        {
            // Creates the folder first so the temporary file can be opened.
            string directory = Path.GetDirectoryName(FilePath);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // OpenWrite does not truncate, so an old, longer temporary file is deleted first;
            // otherwise its tail bytes would stay behind after the new content.
            if (TemporaryFileExists) File.Delete(TemporaryFilePath);
            // The main file is not touched until the writer has finished, so if the writer throws,
            // the previous file and backup stay as they were.
            using (var stream = File.OpenWrite(TemporaryFilePath))
                writer(stream);

            if (FileExists)
            {
                // File.Move fails when the target already exists, so the previous backup has to be
                // removed first.
                if (BackupFileExists) File.Delete(BackupFilePath);
                File.Move(FilePath, BackupFilePath);
                File.Delete(FilePath);
            }
            // Between the two moves there is briefly no main file, and Read then falls back to the
            // backup.
            File.Move(TemporaryFilePath, FilePath);
        }

        private static bool TryRead<TResult>(string file, Func<Stream, TResult> reader, out TResult result)
        {
            Stream stream = null;
            try
            {
                // Opens for reading only; disposal happens in finally, so the file is never left
                // locked.
                stream = File.OpenRead(file);
                result = reader(stream);
                return true;
            }
            catch
            {
                // Exceptions are swallowed here so the caller can try the next file.
                result = default(TResult);
                return false;
            }
            finally
            {
                stream?.Dispose();
            }
        }
    }
}
