using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Solrato.Platform20.Common.ConfigTextFile;

/// <summary>
/// Reading and writing file formats to and from <see cref="IHierarchicalText"/>.
/// </summary>
public static class HierarchicalTextIO
{
    public static IHierarchicalText ReadIniFile(string filename, string sectionSubdivider)
    {
        return ReadIniFormat(sectionSubdivider, File.ReadAllText(filename));
    }

    public static IHierarchicalText ReadXmlFile(string filename)
    {
        using var reader = new StreamReader(File.OpenRead(filename));
        return ReadXmlFormat(reader);
    }

    /// <summary>
    /// Read an ini format file.
    /// See details on the file format in remarks.
    /// </summary>
    /// <returns>
    /// The data read from the ini file.
    /// </returns>
    /// <remarks>
    /// Sections are denoted by square brackets in the header line, e.g. [SectionName]. The file's outer text represents the root section without header.
    /// Each section can contain entries with a value assigned by an equals sign, e.g. entry=value.
    /// Lines starting with a semicolon are treated as comments.
    /// White space around lines, entry names and values is trimmed. Empty lines are ignored.
    /// Lines that are neither a section header nor an entry definition are invalid and will throw an exception.
    /// </remarks>
    public static IHierarchicalText ReadIniFormat(string sectionSubdivider, string text)
    {
        using var reader = new StringReader(text);
        return ReadIniFormat(sectionSubdivider, reader);
    }

    /// <summary>
    /// Read an ini format file.
    /// See details on the file format in <see cref="ReadIniFormat(string, string)"/>.
    /// </summary>
    /// <returns>
    /// The data read from the ini file.
    /// </returns>
    public static IHierarchicalText ReadIniFormat(string sectionSubdivider, TextReader reader)
    {
        return ReadIniFormat(new HierarchicalText(), sectionSubdivider, reader);
    }
    
    /// <summary>
    /// This can merge into an existing text; repeated sections reopen and extend earlier ones.
    /// </summary>
    public static IHierarchicalText ReadIniFormat(IHierarchicalText fullFile, string sectionSubdivider, TextReader reader)
    {
        var currentSection = fullFile;
        while (true)
        {
            var line = reader.ReadLine()?.Trim();
            if (line == null)
                return fullFile;

            if (string.IsNullOrWhiteSpace(line))
                continue;
            // Only leading semicolons start comments; a semicolon after a value stays part of the
            // value.
            if (line.StartsWith(";", StringComparison.OrdinalIgnoreCase))
                continue;

            if (IsSectionHeader(line))
            {
                // "[A/B]" with subdivider "/" walks to A then B, creating them as needed. Empty
                // parts are dropped, so "[]" selects the root.
                currentSection =
                    line.Substring(1, line.Length - 2)
                        .Split(new[] { sectionSubdivider }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(s => s.Trim())
                        .Aggregate(fullFile, (f, s) => f.GetOrCreateSection(s));
            }
            else
            {
                var eqIndex = line.IndexOf('=');
                if (eqIndex < 0)
                    throw new FormatException("Found entry line without '=' sign");
                // This splits at the first '=', so values may contain '='; a line like "=x" gives
                // an empty key.
                var key = line.Substring(0, eqIndex).Trim();
                var value = line.Substring(eqIndex + 1).Trim();
                // The last definition of a key in a section wins, unlike XML, where repeated
                // elements are kept as several values.
                currentSection.RemoveEntries(key);
                currentSection.AddEntry(key, value);
            }
        }
    }

    private static bool IsSectionHeader(string line)
    {
        return line.StartsWith("[", StringComparison.OrdinalIgnoreCase) && line.EndsWith("]", StringComparison.OrdinalIgnoreCase);
    }

    public static IHierarchicalText ReadXmlFormat(string xmlContent)
    {
        return ReadXmlFormat(new HierarchicalText(), xmlContent);
    }
    
    public static IHierarchicalText ReadXmlFormat(TextReader reader)
    {
        return ReadXmlFormat(new HierarchicalText(), reader);
    }

    public static IHierarchicalText ReadXmlFormat(IHierarchicalText fullFile, TextReader reader)
    {
        return ReadXmlFormat(fullFile, reader.ReadToEnd());
    }

    public static IHierarchicalText ReadXmlFormat(IHierarchicalText fullFile, string xmlContent)
    {
        // Only the root's children are read; the root element's name and all attributes are
        // ignored.
        var root = XDocument.Parse(xmlContent).Root;
        Parse(fullFile, root);

        return fullFile;
    }

    private static void Parse(IHierarchicalText fullFile, XElement e)
    {
        // Elements with child elements become sections, and leaf elements become entries with
        // their text value. Sections are processed before entries.
        foreach (var child in e.Elements().Where(el => el.HasElements))
            Parse(fullFile.GetOrCreateSection(child.Name.LocalName), child);
                
        // Repeated leaf elements add several values under one name.
        foreach (var child in e.Elements().Where(el => !el.HasElements))
            fullFile.AddEntry(child.Name.LocalName, child.Value);
    }
}
