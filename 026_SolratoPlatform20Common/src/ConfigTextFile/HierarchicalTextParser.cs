/*
 * Reads typed values from an IHierarchicalText. A path is resolved through the TryGet...FromPath
 * helpers, and each found string is converted by the parser that Parsers supplies for T. Read and
 * ReadMany come in two kinds: one throws ArgumentOutOfRangeException on a missing path, and the
 * other returns a default or an empty sequence. Only a missing path is handled. A parser exception
 * always reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.ConfigTextFile;

/// <summary>
/// A class to typed-read data from a hierarchical text.
/// Path parameters are targeting iniFiles, i.e. section/entryName.
/// </summary>
public sealed class HierarchicalTextParser
{
    public HierarchicalTextParser(IHierarchicalText text) : this(text, new Parsers())
    {
    }

    public HierarchicalTextParser(IHierarchicalText text, Parsers parsers)
    {
        Text = text ?? throw new ArgumentNullException(nameof(text));
        Parsers = parsers ?? throw new ArgumentNullException(nameof(parsers));
    }

    private IHierarchicalText Text { get; }

    private Parsers Parsers { get; }

    public T Read<T>(string path, T defaultValue)
    {
        return Read(path, defaultValue, false);
    }

    public T Read<T>(string path)
    {
        // throwOnMissing is true here, so this default is only a placeholder and is never
        // returned.
        return Read<T>(path, default, true);
    }
    
    public IEnumerable<T> ReadMany<T>(string path)
    {
        return ReadMany<T>(path, true);
    }

    public IEnumerable<T> ReadManyOrNoneIfNoneExists<T>(string path)
    {
        return ReadMany<T>(path, false);
    }

    public bool TryReadMany<T>(string path, out IEnumerable<T> value)
    {
        if (Text.TryGetEntriesFromPath(path, out var strings))
        {
            var parser = Parsers.GetParser<T>();
            // Select is lazy. Parsing happens when the caller enumerates, so parse errors surface
            // there, and every enumeration parses again.
            value = strings.Select(parser.Parse);
            return true;
        }

        // A miss yields an empty sequence, never null.
        value = Enumerable.Empty<T>();
        return false;
    }
    
    public bool TryRead<T>(string path, out T value)
    {
        if (Text.TryGetEntryFromPath(path, out var str))
        {
            // A present but unparsable value throws rather than returning false.
            value = Parsers.GetParser<T>().Parse(str);
            return true;
        }

        value = default;
        return false;
    }

    public HierarchicalTextParser GetReaderForSection(string path)
    {
        // A missing section gives a reader over a new empty HierarchicalText instead of null.
        // Reads through it then fall back to defaults or throw. The Parsers instance is shared.
        if (!Text.TryGetSectionFromPath(path, out var section))
            section = new HierarchicalText();
        return new HierarchicalTextParser(section, Parsers);
    }

    private T Read<T>(string path, T defaultValue, bool throwOnMissing)
    {
        // A found value equal to default(T) still counts as present, so defaultValue is not used
        // for it.
        if (TryRead(path, out T value))
            return value;
        if (throwOnMissing)
            throw new ArgumentOutOfRangeException(nameof(path), $"Path '{path}' does not exist");
        return defaultValue;
    }
    
    private IEnumerable<T> ReadMany<T>(string path, bool throwOnMissing)
    {
        if (TryReadMany(path, out IEnumerable<T> value))
            return value;
        if (throwOnMissing)
            throw new ArgumentOutOfRangeException(nameof(path), $"Path '{path}' does not exist");
        return Enumerable.Empty<T>();
    }
}
