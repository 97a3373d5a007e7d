/*
 * Presents several IHierarchicalText instances as one section. Lookups query the members in list
 * order, and changes are passed on to every member. A child section is built by asking each member
 * for the named section and wrapping the results in a new aggregate whose Parent is this one, so
 * the member order is the same at every level.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.ConfigTextFile;

/// <summary>
/// Represents a read-only hierarchical text section which is the aggregation of several <see cref="IHierarchicalText"/>.
/// </summary>
public sealed class AggregateSectionText : IHierarchicalText
{
    public AggregateSectionText(IEnumerable<IHierarchicalText> texts)
        : this(null, texts)
    {
    }

    private AggregateSectionText(AggregateSectionText parent, IEnumerable<IHierarchicalText> texts)
    {
        Parent = parent;
        // ToList takes a snapshot of the sequence, so a lazy Select coming from GetOrCreateSection
        // runs here exactly once.
        Texts = texts?.ToList() ?? throw new ArgumentNullException(nameof(texts));
    }

    private IEnumerable<IHierarchicalText> Texts { get; }
    
    public IHierarchicalText Parent { get; }

    public IEnumerable<string> AllSectionNames => Texts.SelectMany(t => t.AllSectionNames).Distinct();

    public IEnumerable<string> AllEntryNames => Texts.SelectMany(t => t.AllEntryNames).Distinct();

    public IHierarchicalText GetOrCreateSection(string sectionName)
    {
        // Because the constructor materializes the sequence, this creates the section in every
        // member, even in members that lacked it.
        return new AggregateSectionText(this, Texts.Select(t => t.GetOrCreateSection(sectionName)));
    }
    
    public bool HasEntry(string entryName)
    {
        return Texts.Any(t => t.HasEntry(entryName));
    }

    public bool HasSubsection(string sectionName)
    {
        return Texts.Any(t => t.HasSubsection(sectionName));
    }

    public bool RemoveEntries(string entryName)
    {
        return DoForAll(t => t.RemoveEntries(entryName));
    }

    public bool RemoveSection(string sectionName)
    {
        return DoForAll(t => t.RemoveSection(sectionName));
    }

    public void AddEntry(string entryName, string entry)
    {
        DoForAll(t =>
        {
            t.AddEntry(entryName, entry);
            return false;
        });
    }
    
    /// <summary>
    /// The first member holding the entry wins. With members [a, b] that both hold "x", only a's
    /// values are returned.
    /// </summary>
    public bool TryGetEntries(string entryName, out IReadOnlyCollection<string> entry)
    {
        foreach (var t in Texts)
        {
            if (t.TryGetEntries(entryName, out entry))
                return true;
        }
        entry = null;
        return false;
    }

    private bool DoForAll(Func<IHierarchicalText, bool> action)
    {
        // The non-short-circuit | makes the action run on every member. Results false, true, false
        // give true, and all three are called.
        return Texts.Aggregate(false, (a, t) => a | action(t));
    }
}
