/*
 * Builds a tab-separated text table from integer columns. Each AddColumn call appends one column
 * whose first cell is its name, followed by the values formatted with the given culture. ExportTo
 * then writes the table row by row to a stream, leaving an empty cell where a column is shorter
 * than the longest one.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Solrato.Platform20.Common.Export.CurveExport
{
    public class ArrayToTextConverter
    {
        public ArrayToTextConverter(CultureInfo culture)
        {
            _culture = culture;
        }

        public void AddColumn(string name, IEnumerable<int> arrayData)
        {
            var textData = new List<string> { name };
            textData.AddRange(arrayData.Select(c => c.ToString(_culture)));
            // The row count includes the name cell, so a column of 3 values needs 4 rows.
            _maxRows = System.Math.Max(_maxRows, textData.Count);
            _table.Add(textData);
        }

        public void ExportTo(Stream stream)
        {
            var lines = new List<string>();
            for (var i = 0; i < _maxRows; i++)
            {
                var line = new StringBuilder();
                // Despite its name, isFirst turns true after the first column, so a tab is written
                // before every column except the first.
                var isFirst = false;
                foreach (var column in _table)
                {
                    if (isFirst)
                        line.Append('\t');

                    isFirst = true;
                    // A column with fewer rows contributes nothing here, but the tab before it is
                    // still written, so later columns keep their position.
                    if (i < column.Count)
                        line.Append(column[i]);
                }

                lines.Add(line.ToString());
            }

            WriteLinesToStream(stream, lines);
        }

        private static void WriteLinesToStream(Stream stream, IEnumerable<string> lines)
        {
            // The writer is flushed but never disposed, so the caller's stream stays open after
            // export.
            var sw = new StreamWriter(stream);
            try
            {
                foreach (var line in lines)
                {
                    sw.WriteLine(line);
                }
            }
            finally
            {
                sw.Flush();
            }
        }

        private readonly CultureInfo _culture;
        private int _maxRows;
        private readonly List<List<string>> _table = new List<List<string>>();
    }
}
