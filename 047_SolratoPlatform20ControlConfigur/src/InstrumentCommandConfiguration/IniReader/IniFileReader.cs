/*
 * Parses INI text line by line into an IniFile: a bracketed line opens a section, other lines
 * become entries of the current section, and problems are added to an error list that the IniFile
 * carries instead of being thrown. Sections are kept both in file order and in a case-insensitive
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration.IniReader
{
    /// <summary>
    /// Class for loading IniFile from disk.
    /// </summary>
    internal class IniFileReader
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public IniFile Read(TextReader iniReader)
        {
            var sectionList = new List<IniSection>();
            var sectionLookup = new Dictionary<string, IniSection>(StringComparer.OrdinalIgnoreCase);
            var errors = new List<string>();

            IniSection curSection = null;
            string line;
            while ((line = iniReader.ReadLine()) != null)
            {
                // Trimming comes first, so indented headers and comments are recognised and
                // trailing spaces never reach a value. Only a leading ';' marks a comment, so "k=5
                // ; note" keeps the value "5 ; note".
                line = line.Trim();

                // Comments and implied OK.
                if (line.StartsWith(CommentString, StringComparison.Ordinal) || line.Length == 0)
                {
                    continue;
                }

                if (line.StartsWith("[", StringComparison.Ordinal) && line.EndsWith("]", StringComparison.Ordinal))
                {
                    // The name is the text between the brackets, untrimmed: "[ Wait ]" gives "
                    // Wait " and "[]" gives an empty name.
                    curSection = new IniSection(line.Substring(1, line.Length - 2));
                    sectionList.Add(curSection);

                    // A repeated name is logged, and both sections stay in the list, but the
                    // lookup keeps only the later one.
                    if (sectionLookup.ContainsKey(curSection.SectionName))
                    {
                        errors.Add(string.Format(CultureInfo.InvariantCulture, "Section [{0}] defined more than once in the same file.", curSection.SectionName));
                    }
                    sectionLookup[ curSection.SectionName ] = curSection;
                }
                else if (curSection == null)
                {
                    // This unnamed section is never put in the list or lookup, so lines after it
                    // up to the first header are parsed into it and dropped; the stray-line error
                    // is logged only for this first line.
                    curSection = new IniSection(null);
                    errors.Add("Definition lines before first section: " + line);
                }
                else
                {
                    // AddKey throws IniFileException for a key repeated within one section;
                    // catching it here logs the message and lets parsing go on with the next line.
                    try
                    {
                        // Splits at the first '=' only, so "k=a=b" gives key "k" and value "a=b".
                        // The key is trimmed; spaces after '=' stay part of the value.
                        string[] sides = line.Split(EqualCharacterArray, 2);

                        if (sides.Length > 1)
                        {
                            curSection.AddKey(sides[0].Trim(), sides[1]);
                        }
                        else
                        {
                            // A line with no '=' becomes a nameless entry holding the whole line;
                            // it can't be found by name.
                            curSection.AddKey(null, sides[0]);
                        }
                    }
                    catch (Exception ex)
                    {
                        errors.Add(ex.Message);
                    }
                }
            }

            // The lists handed over are the same instances the loop filled.
            return new IniFile(sectionList, sectionLookup, errors);
        }

        private const string CommentString = ";";
        private static readonly char[] EqualCharacterArray = "=".ToCharArray();
    }
}
