/*
 * An in-memory tree node with two dictionaries: one for named child sections and one for named
 * entries, where each entry holds a list of values. Sections are created on demand, and each new
 * child gets the creating node as Parent. The public constructor makes a root with a null Parent.
 * Names are compared by the default string comparer, so they are case-sensitive, and a null name
 * throws.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.ConfigTextFile;

public sealed class HierarchicalText : IHierarchicalText
{
    public IHierarchicalText Parent { get; }
    
    public HierarchicalText() : this(null)
    {
    }

    private Dictionary<string, IHierarchicalText> Sections { get; } = new Dictionary<string, IHierarchicalText>();
    /// <summary>
    /// AddEntry with an existing name appends to its list instead of replacing it, so values keep
    /// their insertion order.
    /// </summary>
    private Dictionary<string, List<string>> Entries { get; } = new Dictionary<string, List<string>>();

    private HierarchicalText(HierarchicalText parent)
    {
        Parent = parent;
    }

    /// <inheritdoc/>
    public IEnumerable<string> AllSectionNames => Sections.Keys;

    /// <inheritdoc/>
    public IEnumerable<string> AllEntryNames => Entries.Keys;

    /// <inheritdoc/>
    public IHierarchicalText GetOrCreateSection(string sectionName)
    {
        // An existing child is returned as is, so repeated calls with the same name yield the same
        // node.
        if (!Sections.TryGetValue(sectionName, out var section))
        {
            section = new HierarchicalText(this);
            Sections.Add(sectionName, section);
        }

        return section;
    }

    /// <inheritdoc/>
    public bool HasEntry(string entryName)
    {
        return Entries.ContainsKey(entryName);
    }

    /// <inheritdoc/>
    public bool HasSubsection(string sectionName)
    {
        return Sections.ContainsKey(sectionName);
    }
    
    public bool RemoveEntries(string entryName)
    {
        // Drops all values for the name at once. Returns false if the name was absent.
        return Entries.Remove(entryName);
    }
    
    /// <inheritdoc/>
    public bool RemoveSection(string sectionName)
    {
        // Removing a section discards its whole subtree.
        return Sections.Remove(sectionName);
    }

    /// <inheritdoc/>
    public void AddEntry(string entryName, string entry)
    {
        if (!Entries.TryGetValue(entryName, out var entryValues))
        {
            entryValues = new List<string>();
            Entries.Add(entryName, entryValues);
        }

        entryValues.Add(entry);
    }

    /// <inheritdoc/>
    public bool TryGetEntries(string entryName, out IReadOnlyCollection<string> entries)
    {
        if (Entries.TryGetValue(entryName, out var list))
        {
            // This is the live list, so later AddEntry calls on this node show up in the returned
            // collection.
            entries = list;
            return true;
        }
        entries = null;
        return false;
    }
}
