/*
 * Looks up files that match a pattern across several directories and skips any directory that does
 * not exist.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Solrato.Platform20.Control.Common.Configuration
{
  public static class FileFinder
  {
    public static IEnumerable<string> FindAllFilesInDirectories(IEnumerable<string> directories, string searchPattern, SearchOption options = SearchOption.TopDirectoryOnly)
    {
      return directories
             .Where(Directory.Exists)
             .SelectMany(directory => Directory.GetFiles(directory, searchPattern, options));
    }

    public static string FindFirstMatchingFileInDirectories(IEnumerable<string> directories, string searchPattern, SearchOption options)
    {
      // Enumeration is lazy, so the search stops at the first directory that yields a match and
      // later directories are not scanned. The method returns null when nothing matches.
      return FindAllFilesInDirectories(directories, searchPattern, options).FirstOrDefault();
    }
  }
}
