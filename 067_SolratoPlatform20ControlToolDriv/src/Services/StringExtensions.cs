/*
 * Substring test with a chosen comparison: it is true when IndexOf finds what anywhere in source.
 */
using System;

namespace Solrato.Platform20.Control.ToolDriver.Services
{
    public static class StringExtensions
    {
        public static bool Contains(this string source, string what,StringComparison compare)
        {  
            return (source.IndexOf(what, compare) != -1);  
        }  
    }
}
