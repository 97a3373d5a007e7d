using System.IO;
using System.Threading.Tasks;

namespace Solrato.Platform20.Common.IO
{
    public static class BelvitraFile
    {
        /// <summary>
        ///   Checks and, if needed, creates the directory of the file.
        /// </summary>
        /// <param name="filepath"> The path of the file to check the directory of. </param>
        /// <returns> Returns true if the directory already exists. </returns>
        public static bool EnsureDirectoryExistsForFile(string filepath)
        {
            // Making the path absolute first means a bare file name resolves to the current
            // directory instead of an empty directory name.
            filepath = Path.GetFullPath(filepath);
            string dir = Path.GetDirectoryName(filepath);
            bool exists = Directory.Exists(dir);
            if (!exists)
            {
                // CreateDirectory also creates every missing parent.
                Directory.CreateDirectory(dir);
            }
            return exists;
        }

        /// <summary>
        ///   Create's a file, makes sure directory is created before write
        /// </summary>
        public static void WriteAllText(string filepath, string content)
        {
            EnsureDirectoryExistsForFile(filepath);
            // Overwrites any existing file.
            File.WriteAllText(filepath, content);
        }

        public static void WriteAllLines(string filepath, string[] lines)
        {
            EnsureDirectoryExistsForFile(filepath);
            File.WriteAllLines(filepath, lines);
        }

        /// <summary>
        ///   Reads the text of a file, or returns the given default content if the file does not exist.
        /// </summary>
        public static string ReadAllTextOrDefault(string filepath, string defaultContent)
        {
            // Only a missing file returns the default; a file that exists but cannot be read still
            // throws.
            if (!File.Exists(filepath))
            {
                return defaultContent;
            }
            return File.ReadAllText(filepath);
        }

        /// <summary>
        ///   Copy File Async
        /// </summary>
        /// <param name="source">Source file</param>
        /// <param name="destination">Destination file</param>
        /// <param name="overwrite">Overwrite if exists</param>
        public static async Task CopyAsync(string source, string destination, bool overwrite)
        {
            // The source is opened for reading only and shares read access, so a read-only source
            // can be copied.
            using (var sourceStream = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var destinationStream = new FileStream(destination, overwrite ? FileMode.Create : FileMode.CreateNew))
            {
                await sourceStream.CopyToAsync(destinationStream);
            }
        }

        /// <summary>
        /// Delete a File Async
        /// </summary>
        /// <param name="filepath"></param>
        public static async Task DeleteAsync(string filepath)
        {
            // Runs the blocking delete on a thread-pool thread.
            await Task.Run(() => { File.Delete(filepath); });
        }
    }
}
