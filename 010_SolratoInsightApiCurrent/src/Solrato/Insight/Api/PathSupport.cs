/*
 * Extension methods that convert between a backslash-separated path string and a list of segments,
 * where a literal backslash inside a segment is written as two backslashes. Further methods split
 * a segment list into its folder part and its file name. For null input each method returns null,
 * except the named overload, which returns the name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Insight.Api
{
  public static class PathSupport
  {
    public static IList<string> SplitPathToList(this string backslashSeparatedPath)
    {
      if (backslashSeparatedPath == null)
      {
        return null;
      }

      // Only one leading separator is dropped, so a path with one leading backslash splits the
      // same as the one without it.
      if (backslashSeparatedPath.StartsWith("\\"))
      {
        backslashSeparatedPath = backslashSeparatedPath.Substring(1);
      }
      
      // Escaped pairs are first parked as NUL characters, so the split sees only real separators.
      // Example: A\B\\C becomes the segments A and B\C, and an empty string gives one empty
      // segment.
      return backslashSeparatedPath
        .Replace("\\\\", "\0")
        .Split(new[] {'\\'})
        .Select(e => e.Replace('\0', '\\'))
        .ToList();
    }
    
    public static string ToBackslashSeparatedPath(this IList<string> pathList)
    {
      if (pathList == null)
      {
        return null;
      }

      return string.Join("\\", pathList.Select(s => s.Replace("\\", "\\\\")));
    }

    public static string ToBackslashSeparatedPath(this IList<string> pathList, string name)
    {
      if (pathList == null)
      {
        // With no list, the name comes back as given, without escaping.
        return name;
      }

      return new List<string>(pathList) { name }.ToBackslashSeparatedPath();
    }

    public static IList<string> GetFolderPath(this IList<string> fullPath)
    {
      if (fullPath == null)
      {
        return null;
      }

      // Works on a copy, so the caller's list is unchanged; an empty list comes back empty.
      var directoryPath = new List<string>(fullPath);

      if (directoryPath.Count > 0)
      {
        directoryPath.RemoveAt(directoryPath.Count - 1);
      }

      return directoryPath;
    }
    
    public static string GetFileName(this IList<string> fullPath)
    {
      if (fullPath == null)
      {
        return null;
      }

      if (fullPath.Count == 0)
      {
        return string.Empty;
      }

      return fullPath.Last();
    }

  }
}
