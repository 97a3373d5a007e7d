/*
 * Holds a tab-separated table in memory, stored column by column, and finds cells by matching
 * values in other columns. Text is loaded either by InitializeTableFromTabLFSeparatedText or by
 * InitializeTable followed by one AddTableRow per line, and GetTableAsTabLFSeparatedText writes it
 * back out in the same form. Each column is a ColumnData that keeps its values in row order and,
 * unless its name is in a fixed exclusion set, a case-insensitive map from each value to its row
 * indexes. Both GetItem overloads first call PrepareLookup on every match column, then walk the
 * candidates of the column with the fewest and check each candidate row against the other columns,
 * so the lookup state lives on the columns between those calls.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
    #region ReportPointTable class

    public class ReportPointTable
    {
        /// <summary>
        /// Maps a header to its zero-based position in _columnData, ignoring case; with duplicate
        /// headers the last position wins.
        /// </summary>
        readonly Hashtable _columnNameToIndexHashtable = new Hashtable(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Headers in file order, duplicates included; it is the source for the header line and the
        /// column count.
        /// </summary>
        readonly ArrayList _columnNames = new ArrayList();
        ColumnData[] _columnData;

        public bool Dirty { get; set; }

        public string GetCell(int rowIndex, string columnName)
        {
            // An unknown name gives a null entry, and the unboxing cast fails on it, so callers
            // test ContainsColumnName first.
            var columnIndex = (int)this._columnNameToIndexHashtable[columnName];
            return this._columnData[columnIndex][rowIndex];
        }

        public void InitializeTable(string columnHeaderRow)
        {
            if (columnHeaderRow == null)
            {
                throw new ArgumentNullException("columnHeaderRow");
            }

            // Re-initialising drops all earlier columns and rows, because _columnData is rebuilt
            // below from the new header set.
            _columnNameToIndexHashtable.Clear();
            _columnNames.Clear();

            // Split always yields at least one element, so an empty header row gives one column
            // whose name is the empty string.
            var columnHeaders = columnHeaderRow.Split(new[] { '\t' });
            foreach (var header in columnHeaders)
            {
                // Storing the count before Add gives zero-based indexes: headers "A\tB" map to A→0
                // and B→1.
                _columnNameToIndexHashtable[header] = _columnNames.Count;
                _columnNames.Add(header);
            }

            this._columnData = new ColumnData[_columnNames.Count];

            var index = 0;
            foreach (var columnName in columnHeaders)
            {
                this._columnData[index] = new ColumnData(columnName);
                index++;
            }
        }

        /// <summary>
        /// InitializeTable must have run first, since _columnData is only allocated there.
        /// </summary>
        public void AddTableRow(string row)
        {
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            var columns = row.Split(new[] { '\t' });
            // Fields beyond the header count are dropped: with 3 columns, "a\tb\tc\td" is cut to
            // "a","b","c".
            if (columns.Length > this._columnData.Length)
            {
                Array.Resize(ref columns, this._columnData.GetUpperBound(0) + 1);
            }

            var index = 0;
            foreach (var data in columns)
            {
                this._columnData[index].Add(data);
                index++;
            }

            // Short rows are padded with empty cells, so every column keeps the same RowCount;
            // with 3 columns "a\tb" stores "a","b","".
            for (; index <= this._columnData.GetUpperBound(0); index++)
            {
                this._columnData[index].Add("");
            }
        }

        public bool ContainsColumnName(string name)
        {
            return this._columnNameToIndexHashtable.ContainsKey(name);
        }

        /// <summary>
        /// Parameters are (read column, occurrence number, then pairs of match column and match
        /// value), so the count must be even. Errors come back as error tokens rather than
        /// exceptions.
        /// </summary>
        public Solrato.Platform20.Common.Expressions.Token GetItem(Solrato.Platform20.Common.Expressions.ExpressionEvaluator caller, Solrato.Platform20.Common.Expressions.TokenArray parameterArray)
        {
            if (caller == null)
            {
                throw new ArgumentNullException("caller");
            }

            if (parameterArray == null)
            {
                throw new ArgumentNullException("parameterArray");
            }

            // An odd count means a match column has no value; the error is placed on the last
            // parameter.
            if (parameterArray.Count % 2 == 1)
            {
                var token = parameterArray[parameterArray.Count - 1];
                token.MarkError(Solrato.Platform20.Common.Expressions.ExpressionEvaluatorExceptionType.OddNumberOfParametersNotAllowed);
                return token.GetErrorToken();
            }

            string readFromColumnName;
            if (!parameterArray[0].TryGetString(out readFromColumnName, caller.NumberFormat))
            {
                return parameterArray[0].GetErrorToken();
            }

            if (!this.ContainsColumnName(readFromColumnName))
            {
                parameterArray[0].MarkError(Solrato.Platform20.Common.Expressions.ExpressionEvaluatorExceptionType.InvalidColumnName, "Invalid column name '" + readFromColumnName + "'");
                return parameterArray[0].GetErrorToken();
            }

            int readIndex;
            // readIndex picks which matching row to read: 1 means the first, 2 the second, and
            // values of 1 or below all mean the first.
            if (!parameterArray[1].TryGetInteger(out readIndex, caller.NumberFormat))
            {
                return parameterArray[1].GetErrorToken();
            }

            // The first two parameters are not a pair: 6 parameters give 6/2 - 1 = 2 lookup pairs,
            // at indexes 2/3 and 4/5.
            var numberOfLookupPairs = parameterArray.Count / 2 - 1;

            var matchColumnDataArray = new ArrayList();
            ColumnData fastestLookupColumn = null;
            var minAmountToSearch = int.MaxValue;

            for (var lookupPairIndex = 0; lookupPairIndex <= numberOfLookupPairs - 1; lookupPairIndex++)
            {
                string lookupColumnName;
                if (!parameterArray[2 + lookupPairIndex * 2].TryGetString(out lookupColumnName, caller.NumberFormat))
                {
                    return parameterArray[2 + lookupPairIndex * 2].GetErrorToken();
                }

                if (!this.ContainsColumnName(lookupColumnName))
                {
                    return new Solrato.Platform20.Common.Expressions.Token(Solrato.Platform20.Common.Expressions.ExpressionEvaluatorExceptionType.InvalidColumnName, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Column {0} is not available", parameterArray[2 + lookupPairIndex * 2].GetString()));
                }

                var columnIndex = (int)this._columnNameToIndexHashtable[lookupColumnName];
                var lookupDataColumn = this._columnData[columnIndex];

                string matchValue;
                if (!parameterArray[3 + lookupPairIndex * 2].TryGetString(out matchValue, caller.NumberFormat))
                {
                    return parameterArray[3 + lookupPairIndex * 2].GetErrorToken();
                }

                // PrepareLookup stores the match value on the column and returns how many rows
                // would be scanned. The column with the smallest count drives the search, so an
                // indexed column holding the value 3 times beats a 500-row linear scan.
                var searchCount = lookupDataColumn.PrepareLookup(matchValue);
                matchColumnDataArray.Add(lookupDataColumn);

                if (searchCount < minAmountToSearch)
                {
                    minAmountToSearch = searchCount;
                    fastestLookupColumn = lookupDataColumn;
                }
            }

            // With exactly two parameters there are no lookup pairs, so no row can be selected.
            if (matchColumnDataArray.Count == 0)
            {
                return new Solrato.Platform20.Common.Expressions.Token(Solrato.Platform20.Common.Expressions.ExpressionEvaluatorExceptionType.InvalidColumnName, "Failed to find the specified item.");
            }

            // This covers the case where no count fell below int.MaxValue.
            if (fastestLookupColumn == null)
            {
                fastestLookupColumn = (ColumnData)matchColumnDataArray[0];
            }

            // The driving column is removed so that each candidate is checked only against the
            // other columns.
            matchColumnDataArray.Remove(fastestLookupColumn);
            var matchRowIndex = fastestLookupColumn.LookupNextMatchingRow();

            while (matchRowIndex != -1)
            {
                // A row matches only when every remaining column's stored value equals its lookup
                // value, ignoring case.
                var rowMatches = !matchColumnDataArray.Cast<ColumnData>().Any(lookupDataColum => !lookupDataColum.IsLookupMatch(matchRowIndex));

                if (rowMatches)
                {
                    if (readIndex <= 1)
                    {
                        var aux = GetCell(matchRowIndex, readFromColumnName);
                        double result;
                        // A cell that parses as a number under the caller's number format is
                        // returned as a numeric token, for example "12.5" becomes 12.5. Any other
                        // cell is returned as a string token.
                        if (!double.TryParse(aux, NumberStyles.Float, caller.NumberFormat, out result))
                        {
                            return new Solrato.Platform20.Common.Expressions.Token(aux);
                        }
                        return new Solrato.Platform20.Common.Expressions.Token(result);
                    }
                    // A matching row that is not the wanted occurrence lowers the count: with
                    // readIndex 2, the first match drops it to 1 and the next match is returned.
                    readIndex--;
                }
                matchRowIndex = fastestLookupColumn.LookupNextMatchingRow();
            }

            return new Solrato.Platform20.Common.Expressions.Token(Solrato.Platform20.Common.Expressions.ExpressionEvaluatorExceptionType.InvalidColumnName, "Failed to find the specified item.");
        }

        /// <summary>
        /// Works like the token-based GetItem, but takes the pairs as parallel arrays, returns the
        /// raw cell text, and reports failures by throwing.
        /// </summary>
        public string GetItem(string readFromColumnName, int readIndex, int numberOfLookupPairs, string[] matchColumn, string[] matchValue)
        {
            if (matchColumn == null)
            {
                throw new ArgumentNullException("matchColumn");
            }
            if (matchValue == null)
            {
                throw new ArgumentNullException("matchValue");
            }

            if (!ContainsColumnName(readFromColumnName))
            {
                throw new Solrato.Platform20.Common.Expressions.FunctionException(Solrato.Platform20.Common.Expressions.FunctionExceptionType.InvalidColumnName, new Solrato.Platform20.Common.Expressions.Token(readFromColumnName));
            }

            var matchColumnDataArray = new ArrayList();
            ColumnData fastestLookupColumn = null;
            var minAmountToSearch = int.MaxValue;


            // Only the first numberOfLookupPairs entries of matchColumn and matchValue are read.
            for (var matchPairIndex = 0; matchPairIndex < numberOfLookupPairs; matchPairIndex++)
            {
                var lookupColumnName = matchColumn[matchPairIndex];
                if (!ContainsColumnName(lookupColumnName))
                {
                    throw new Solrato.Platform20.Common.Expressions.FunctionException(Solrato.Platform20.Common.Expressions.FunctionExceptionType.InvalidColumnName, new Solrato.Platform20.Common.Expressions.Token(lookupColumnName));
                }

                var columnIndex = (int)this._columnNameToIndexHashtable[lookupColumnName];
                var lookupDataColumn = this._columnData[columnIndex];

                var searchCount = lookupDataColumn.PrepareLookup(matchValue[matchPairIndex]);
                matchColumnDataArray.Add(lookupDataColumn);

                if (searchCount < minAmountToSearch)
                {
                    minAmountToSearch = searchCount;
                    fastestLookupColumn = lookupDataColumn;
                }
            }

            if (fastestLookupColumn == null)
            {
                fastestLookupColumn = (ColumnData)matchColumnDataArray[0];
            }

            matchColumnDataArray.Remove(fastestLookupColumn);
            var matchRowIndex = fastestLookupColumn.LookupNextMatchingRow();

            while (matchRowIndex != -1)
            {
                var rowMatches = !matchColumnDataArray.Cast<ColumnData>().Any(lookupDataColum => !lookupDataColum.IsLookupMatch(matchRowIndex));

                if (rowMatches)
                {
                    if (readIndex <= 1)
                    {
                        return this.GetCell(matchRowIndex, readFromColumnName);
                    }
                    readIndex--;
                }
                matchRowIndex = fastestLookupColumn.LookupNextMatchingRow();
            }

            // No row satisfied all pairs, or fewer matching rows existed than readIndex asked for.
            throw new RtfReportException(RtfReportExceptionType.CannotFindAMatch);
        }


        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public string GetTableAsTabLFSeparatedText()
        {
            var text = new StringBuilder(10240);

            if (this._columnNames.Count == 0)
            {
                return "";
            }

            var columnNames = new string[_columnNames.Count];
            _columnNames.CopyTo(columnNames);
            // The first line is the headers joined by tabs; every row, including the last, ends
            // with a single '\n'.
            text.Append(string.Join(('\t').ToString(CultureInfo.InvariantCulture), columnNames));
            text.Append('\n');
            // The row count comes from column 0, which is valid because AddTableRow keeps all
            // columns the same length.
            for (var rowNumber = 0; rowNumber <= this._columnData[0].RowCount - 1; rowNumber++)
            {
                for (var colIndex = 0; colIndex <= this._columnNames.Count - 1; colIndex++)
                {
                    // The columnNames array is reused as the buffer for each row's cells once the
                    // header line has been written.
                    columnNames[colIndex] = this._columnData[colIndex][rowNumber];
                }
                text.Append(string.Join(('\t').ToString(CultureInfo.InvariantCulture), columnNames));
                text.Append('\n');
            }

            return text.ToString();
        }


        public void InitializeTableFromTabLFSeparatedText(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            // Only CRLF is normalised; a lone '\r' stays inside a field.
            text = text.Replace("\r\n", ('\n').ToString(CultureInfo.InvariantCulture));

            var firstNewLine = text.IndexOf('\n');
            // A missing newline (-1) or a newline at position 0 means there is no header line, so
            // loading stops before the table is touched.
            if (firstNewLine <= 0)
            {
                throw new RtfReportException(RtfReportExceptionType.NoColumnHeadersInTable);
            }

            this.InitializeTable(text.Substring(0, firstNewLine));
            text = text.Substring(firstNewLine + 1);
            // Each segment becomes a row, so text that ends in '\n' gives a final row of empty
            // cells.
            var rowdata = text.Split('\n');

            foreach (var rowDatum in rowdata)
            {
                AddTableRow(rowDatum);
            }
        }


        /// <summary>
        /// With onlyIndexed false, every column name is returned in column order. With true, only
        /// columns outside the exclusion set are returned, packed to the front and trimmed.
        /// </summary>
        public string[] GetColumnNames(bool onlyIndexed)
        {
            var names = new string[_columnData.GetUpperBound(0) + 1];
            var i = 0;

            foreach (var column in this._columnData)
            {
                if (!onlyIndexed || column.IsIndexed())
                {
                    names[i] = column.Name;
                    i++;
                }
            }

            if (onlyIndexed)
            {
                Array.Resize(ref names, i);
            }

            return names;
        }


        /// <summary>
        /// Returns null for an unknown name. An indexed column gives its distinct values, one per
        /// case-insensitive key; any other column gives all its values, duplicates included. Both
        /// results are sorted.
        /// </summary>
        public string[] GetColumnValues(string name)
        {
            if (!_columnNameToIndexHashtable.ContainsKey(name))
            {
                return null;
            }
            var col = _columnData[(int)_columnNameToIndexHashtable[name]];
            return col.GetValues();
        }

        #region Nested ColumnData class

        /// <summary>
        /// One table column. _data holds the cells in row order, and the optional index maps a
        /// value to an ArrayList of ascending row numbers. The fields _lookupValue,
        /// _currentIndexArray and _currentLookupIndex hold a single active lookup, set by
        /// PrepareLookup and advanced by LookupNextMatchingRow.
        /// </summary>
        class ColumnData
        {
            static readonly Hashtable NeverIndexedColumnsSt;

            readonly string _columnName;
            readonly Hashtable _indexLookupHashtable;
            string _lookupValue;
            ArrayList _currentIndexArray;
            int _currentLookupIndex;

            public string Name
            {
                get { return this._columnName; }
            }

            public string this[int index]
            {
                get { return (string)this._data[index]; }
            }

            public int RowCount
            {
                get { return this._data.Count; }
            }


            [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
            [SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Collections.Hashtable.#ctor(System.Collections.IEqualityComparer)")]
            static ColumnData()
            {
                // A column whose name is in this set, compared ignoring case, gets no index and is
                // always searched by a linear scan.
                NeverIndexedColumnsSt = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
                NeverIndexedColumnsSt.Add("AbsResp", true);
                NeverIndexedColumnsSt.Add("RelResp", true);
                NeverIndexedColumnsSt.Add("SD", true);
                NeverIndexedColumnsSt.Add("Slope", true);
                NeverIndexedColumnsSt.Add("LRSD", true);
                NeverIndexedColumnsSt.Add("Min", true);
                NeverIndexedColumnsSt.Add("Max", true);
                NeverIndexedColumnsSt.Add("Mean", true);
                NeverIndexedColumnsSt.Add("BadData", true);
                NeverIndexedColumnsSt.Add("Time", true);
                NeverIndexedColumnsSt.Add("Window", true);
                NeverIndexedColumnsSt.Add("Baseline", true);
            }

            readonly ArrayList _data = new ArrayList();

            [SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Collections.Hashtable.#ctor(System.Collections.IEqualityComparer)")]
            public ColumnData(string columnName)
            {
                this._columnName = columnName;
                // The early return leaves _indexLookupHashtable null, which IsIndexed, Add,
                // PrepareLookup and GetValues all treat as "not indexed".
                if (NeverIndexedColumnsSt.ContainsKey(columnName))
                {
                    return;
                }
                this._indexLookupHashtable = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            }


            public bool IsIndexed()
            {
                return this._indexLookupHashtable != null;
            }


            public void Add(string value)
            {
                this._data.Add(value);

                if (this._indexLookupHashtable == null)
                {
                    return;
                }

                ArrayList alist;
                if (this._indexLookupHashtable.ContainsKey(value))
                {
                    alist = (ArrayList)this._indexLookupHashtable[value];
                }
                else
                {
                    alist = new ArrayList();
                    this._indexLookupHashtable.Add(value, alist);
                }

                // The new cell's row number is Count - 1 after the add, so each key's row list
                // stays in ascending order.
                alist.Add(this._data.Count - 1);
            }


            public int PrepareLookup(string lookupValue)
            {
                this._lookupValue = lookupValue;
                // Resetting to -1 lets the first LookupNextMatchingRow call start at position 0.
                this._currentLookupIndex = -1;
                this._currentIndexArray = null;
                if (this._indexLookupHashtable != null)
                {
                    if (this._indexLookupHashtable.ContainsKey(lookupValue))
                    {
                        this._currentIndexArray = (ArrayList)this._indexLookupHashtable[lookupValue];
                        return this._currentIndexArray.Count;
                    }
                    else
                    {
                        // An indexed column without the value reports 0 candidates, which makes it
                        // the driving column. Because _currentIndexArray stays null,
                        // LookupNextMatchingRow then falls back to the linear scan.
                        return 0;
                    }
                }

                // A column without an index has to check every row, so its cost is the full row
                // count.
                return this._data.Count;
            }


            public int LookupNextMatchingRow()
            {
                // On the scan path this steps past the last match, so the next call resumes after
                // it. On the index path it moves to the next entry of the row list.
                this._currentLookupIndex++;
                if (this._currentIndexArray == null)
                {
                    var max = this._data.Count - 1;
                    for (var i = this._currentLookupIndex; i <= max; i++)
                    {
                        // The scan compares ordinally while ignoring case, whereas the index
                        // groups keys under the invariant culture ignoring case.
                        if (string.Equals((string)this._data[i], this._lookupValue, StringComparison.OrdinalIgnoreCase))
                        {
                            this._currentLookupIndex = i;
                            return i;
                        }
                    }
                    // Parking the position past the end makes later calls return -1 without
                    // scanning again.
                    this._currentLookupIndex = max + 1;
                    return -1;
                }

                // Once every indexed row number has been handed out, this returns -1, which ends
                // the GetItem loops.
                return this._currentIndexArray.Count > this._currentLookupIndex ? (int)this._currentIndexArray[this._currentLookupIndex] : -1;
            }


            public bool IsLookupMatch(int rowIndex)
            {
                // Checks one candidate row against this column's current lookup value, so
                // PrepareLookup must have run on this column first.
                return string.Equals(this._lookupValue, (string)this._data[rowIndex], StringComparison.OrdinalIgnoreCase);
            }


            public string[] GetValues()
            {
                string[] columnValueArray;
                if (this._indexLookupHashtable == null)
                {
                    columnValueArray = new string[this._data.Count];
                    this._data.CopyTo(columnValueArray);
                }
                else
                {
                    columnValueArray = new string[this._indexLookupHashtable.Keys.Count];
                    this._indexLookupHashtable.Keys.CopyTo(columnValueArray, 0);
                }

                // Array.Sort on strings uses the default string comparer, which is
                // culture-sensitive.
                Array.Sort(columnValueArray);

                return columnValueArray;
            }
        }
        #endregion
    }
    #endregion
}
