/*
 * Asynchronous directory helpers built on System.IO. Deletion runs the blocking Directory.Delete
 * on a thread-pool task. Copying resolves both paths and creates the destination. It then starts
 * copies of the top-level files through BelvitraFile.CopyAsync, copies the subdirectories in
 * parallel by recursion, and finally waits for the file copies.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Solrato.Platform20.Common.IO
{
    public static class BelvitraDirectory
    {
        public static async Task DeleteDirectoryAsync(string directory, DirectoryOperationType deleteType = DirectoryOperationType.Recursive)
        {
            // Only Recursive passes true; any other type passes false, and Directory.Delete then
            // throws on a non-empty directory.
            await Task.Run(() => { Directory.Delete(directory, deleteType == DirectoryOperationType.Recursive); });
        }

        /// <summary>
        ///   Copy Directory Async
        /// </summary>
        /// <param name="source">Source directory</param>
        /// <param name="destination">Destination directory</param>
        public static async Task CopyAsync(string source, string destination, DirectoryOperationType copyType = DirectoryOperationType.Recursive)
        {
            // Full paths keep the existence checks and Path.Combine calls below independent of the
            // current directory.
            source = Path.GetFullPath(source);
            destination = Path.GetFullPath(destination);

            if (!Directory.Exists(source))
            {
                throw new DirectoryNotFoundException($"Source directory {source} does not exist.");
            }

            if (!Directory.Exists(destination))
            {
                Directory.CreateDirectory(destination);
            }

            // ToArray starts every file copy at once. With overwrite false, the destination stream
            // is opened with CreateNew, so a file that already exists in the destination makes its
            // copy fail.
            Task[] fileCopyOperations = Directory.GetFiles(source)
                                             .Select(
                                                 async file =>
                                                     await BelvitraFile.CopyAsync(file, Path.Combine(destination, Path.GetFileName(file)), false))
                                             .ToArray();
            
            if (copyType == DirectoryOperationType.Recursive)
            {
                // Subdirectory copies run while the file copies are still in flight; each
                // recursive call checks its own source and creates its own destination folder.
                await Task.WhenAll(Directory.GetDirectories(source)
                                            .Select(
                                                async subDir =>
                                                    await CopyAsync(subDir, Path.Combine(destination, Path.GetFileName(subDir)), copyType))
                                            .ToArray()
                                  );
            }
            
            // Awaited last, so a failed file copy surfaces only after every subdirectory copy has
            // finished. If a subdirectory copy throws first, that exception surfaces instead.
            await Task.WhenAll(fileCopyOperations);
        }
    }
}
