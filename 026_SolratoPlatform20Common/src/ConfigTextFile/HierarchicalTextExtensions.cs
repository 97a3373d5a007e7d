/*
 * Convenience lookups over an IHierarchicalText tree of named sections that hold named entries.
 * The string path forms split on '/'. In entry paths the last part names the entry and the earlier
 * parts name nested sections, so "db/main/port" walks section db, then main, and reads port.
 * Single-entry lookups succeed only when exactly one value exists. CreateParser wraps the text in
 * a HierarchicalTextParser, optionally with the caller's Parsers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.ConfigTextFile
{
    public static class HierarchicalTextExtensions
    {
        /// <summary>
        /// A root is recognised only by having no parent.
        /// </summary>
        public static bool IsRoot(this IHierarchicalText text)
        {
            return text.Parent == null;
        }

        public static bool TryGetSubsection(this IHierarchicalText text, string sectionName, out IHierarchicalText section)
        {
            // The existence check comes first, so GetOrCreateSection is reached only for names
            // that HasSubsection reports.
            if(text.HasSubsection(sectionName))
            {
                section = text.GetOrCreateSection(sectionName);
                return true;
            }
            else
            {
                section = null;
                return false;
            }
        }

        public static bool TryGetEntry(this IHierarchicalText text, string entryName, out string entry)
        {
            // Zero values and several values both give false, so a repeated key is not silently
            // reduced to its first value.
            if(text.TryGetEntries(entryName, out var entries) && (entries.Count == 1))
            {
                entry = entries.First();
                return true;
            }
            else
            {
                entry = null;
                return false;
            }
        }

        public static IReadOnlyCollection<string> GetEntriesOrEmptyIfNoneExists(this IHierarchicalText text, string entriesName)
        {
            if(text.TryGetEntries(entriesName, out var entries))
            {
                return entries;
            }
            else
            {
                // Each call returns a fresh empty list, so callers never share it.
                var result = Enumerable.Empty<string>().ToList();
                return result;
            }
        }
        
        public static string GetEntryOrDefault(this IHierarchicalText text, string entryName, string defaultValue)
        {
            if(text.TryGetEntry(entryName, out var value))
            {
                return value;
            }
            else
            {
                return defaultValue;
            }
        }

        public static bool TryGetEntryFromPath(this IHierarchicalText text, string path, out string entry)
        {
            // Example: "a/b/c" becomes sections a and b with entry c. A leading or doubled '/'
            // yields an empty part, which is looked up as a section name.
            return text.TryGetEntryFromPath(path.Split('/'), out entry);
        }

        public static bool TryGetEntriesFromPath(this IHierarchicalText text, string path, 
            out IReadOnlyCollection<string> entries)
        {
            return text.TryGetEntriesFromPath(path.Split('/'), out entries);
        }

        public static bool TryGetSectionFromPath(this IHierarchicalText text, string path, out IHierarchicalText section)
        {
            return text.TryGetSectionFromPath(path.Split('/'), out section);
        }

        public static bool TryGetEntryFromPath(this IHierarchicalText text, IEnumerable<string> paths, out string entry)
        {
            if(text.TryGetEntriesFromPath(paths, out var entries) && (entries.Count == 1))
            {
                entry = entries.First();
                return true;
            }
            else
            {
                entry = null;
                return false;
            }
        }

        public static bool TryGetEntriesFromPath(this IHierarchicalText text, IEnumerable<string> paths,
            out IReadOnlyCollection<string> entries)
        {
            entries = null;

            // The sequence must hold at least one part. The last part is taken off as the entry
            // name and the rest are resolved as sections, so a single part reads an entry of this
            // text itself.
            var path = paths.ToList();
            var entryName = path[path.Count - 1];
            path.RemoveAt(path.Count - 1);

            if(text.TryGetSectionFromPath(path, out var section))
            {
                return section.TryGetEntries(entryName, out entries);
            }
            else
            {
                return false;
            }
        }

        public static bool TryGetSectionFromPath(this IHierarchicalText text, IEnumerable<string> paths, 
            out IHierarchicalText section)
        {
            section = null;
            // Each step rebinds text to the child it found, going down one level per part, so an
            // empty sequence returns the starting text.
            foreach(var path in paths)
            {
                if(!text.TryGetSubsection(path, out text))
                {
                    return false;
                }
            }

            section = text;
            return true;
        }

        public static HierarchicalTextParser CreateParser(this IHierarchicalText text)
        {
            return new HierarchicalTextParser(text);
        }

        public static HierarchicalTextParser CreateParser(this IHierarchicalText text,
            Parsers parsers)
        {
            return new HierarchicalTextParser(text, parsers);
        }

    }
}
