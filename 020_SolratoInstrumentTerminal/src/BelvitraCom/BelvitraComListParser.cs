/*
 * Parses the text output of a list command into BelvitraComLogItem objects. The first line is the
 * header that builds a BelvitraComListColumnsMapper, and each later non-blank line becomes one
 * item.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Solrato.InstrumentTerminal.BelvitraCom
{
    public static class BelvitraComListParser
    {
        public static string ReplaceWhitespacesWithTab(string tableData)
        {
            // Collapses runs of spaces and tabs into single tabs, e.g. 'a  \t b' becomes 'a\tb'.
            return Regex.Replace(tableData, @"[\t ]+", "\t");
        }
        public static List<BelvitraComLogItem> ParseBelvitraComListOutput(string output, string whiteSpaceReplacement)
        {
            output = ReplaceWhitespacesWithTab(output);
            var result = new List<BelvitraComLogItem>();
            // Splitting on both '\r' and '\n' handles CRLF line ends; the empty entries this
            // yields between them are skipped as blank rows below.
            var rows = output.Split(new[] { '\r', '\n' });
            // The first row is always taken as the header; if it is blank, no column is mapped and
            // every item stays at its defaults.
            var headerRow = rows[0];
            var columns = headerRow.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            var map = new BelvitraComListColumnsMapper(columns, whiteSpaceReplacement);
            for (int row = 1; row < rows.Length; row++)
            {
                var line = rows[row];
                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }
                // Cells are split on whitespace, so a value containing a space spans two cells and
                // shifts later fields by one column.
                columns = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                result.Add(map.CreateBelvitraComLogItemFromColumnValues(columns));
            }
            return result;
        }
    }
}
