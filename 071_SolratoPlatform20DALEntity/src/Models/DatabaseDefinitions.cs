/*
 * Static helpers that cut a string to a maximum length, and that join two strings by shortening
 * only the first part when the result would be too long.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    public static class DatabaseDefinitions
	{
        public static string AppendStringsAndTruncateFirstPartIfNecessary(string partA, string partB, int maxLength)
        {
            if (string.IsNullOrEmpty(partA) && string.IsNullOrEmpty(partB))
            {
                return null;
            }
            if (string.IsNullOrEmpty(partA) && !string.IsNullOrEmpty(partB))
            {
                return TruncateNameIfNecessary(partB, maxLength);
            }
            if (!string.IsNullOrEmpty(partA) && string.IsNullOrEmpty(partB))
            {
                return TruncateNameIfNecessary(partA, maxLength);
            }
            // Both parts are non-empty at this point. Example: partA "abcdef", partB "XYZ" and
            // maxLength 7 give a total of 9, so 2 characters are dropped from the end of partA and
            // the result is "abcdXYZ". partB must fit within maxLength for the Substring length to
            // stay non-negative.
            int totalLength = partA.Length + partB.Length;
            if (totalLength > maxLength)
            {
                return partA.Substring(0, partA.Length - (totalLength - maxLength)) + partB;
            }
            return partA + partB;
        }

        public static string TruncateNameIfNecessary(string name, int maxLength)
        {
            if (!string.IsNullOrEmpty(name))
            {
            return name.Substring(0, Math.Min(name.Length, maxLength));
        }
            return name;
        }
    }
}
