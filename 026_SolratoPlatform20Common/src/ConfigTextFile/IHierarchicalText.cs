using System.Collections.Generic;

namespace Solrato.Platform20.Common.ConfigTextFile
{

    /// <summary>
    /// This implements a simple hierarchical structure loosely mimicking that of the
    /// Windows Registry. This must be implemented on top of a specific file format
    /// such as Xml or IniFile.
    /// </summary>
    public interface IHierarchicalText
    {
        /// <summary>
        /// Returns the parent IHierarchicalText if this is hierarchical level is not the
        /// root of the hierarchy.
        /// </summary>
        IHierarchicalText Parent { get; }

        /// <summary>
        /// All direct child section names
        /// </summary>
        IEnumerable<string> AllSectionNames { get; }

        /// <summary>
        /// All direct child entry names
        /// </summary>
        IEnumerable<string> AllEntryNames { get; }

        /// <summary>
        /// Returns true if a direct child subsection with the given name exists.
        /// </summary>
        /// <param name="sectionName">The local child subsection name</param>
        /// <returns>true if it exists, false otherwise</returns>
        bool HasSubsection(string sectionName);

        /// <summary>
        /// Returns the existing child section when there is one and creates it otherwise, so
        /// calling it twice with the same name gives the same section.
        /// </summary>
        IHierarchicalText GetOrCreateSection(string sectionName);

        /// <summary>
        /// This mimics a removal of a child section in the registry.
        ///
        /// <para>This automatically removes all sub entries as well as
        /// all of the subsections under that.</para>
        /// <para>If it is desired to remove just the entries, simply call
        /// RemoveEntries instead</para>
        /// </summary>
        /// <param name="sectionName"></param>
        bool RemoveSection(string sectionName);

        bool HasEntry(string entryName);
        /// <summary>
        /// An entry name can hold several values, because each AddEntry call adds another value
        /// under the same name. This returns all of them.
        /// </summary>
        bool TryGetEntries(string entryName, out IReadOnlyCollection<string> entry);

        /// <summary>
        /// This mimics the behavior of the ini file adding a new entry.
        /// </summary>
        /// <param name="entryName"></param>
        /// <param name="entry"></param>
        void AddEntry(string entryName, string entry);

        /// <summary>
        /// Removes every value stored under entryName and leaves the subsections alone.
        /// </summary>
        bool RemoveEntries(string entryName);
    }

    /// <summary>
    /// This is used to decouple the converting of strings to domain entities and
    /// the domain entity to strings.
    /// </summary>
    /// <typeparam name="TData">Type of data to parse from or convert to string</typeparam>
    public interface IParser<TData>
    {
        /// <summary>
        /// Converts a string into TData
        /// </summary>
        /// <param name="str">The string to convert to TData</param>
        /// <returns>The string parsed as TData</returns>
        TData Parse(string str);
        /// <summary>
        /// Converts TData to string
        /// </summary>
        /// <param name="data">The TData to convert to string</param>
        /// <returns>String representation of data</returns>
        string ToString(TData data);
    }
}
