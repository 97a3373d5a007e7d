/*
 * Turns the header row of a list table into one setter action per column, then applies those
 * actions to each data row to fill a BelvitraComLogItem. Header names are matched ignoring case,
 * and each recognised name records its column position in the matching property. Every column,
 * known or not, first gets a no-op action so positions stay aligned. Known columns then replace
 * their no-op with a setter that stores the text or parses it as an invariant integer.
 */
using System;
using System.Collections.Generic;

namespace Solrato.InstrumentTerminal.BelvitraCom
{
    /// <summary>
    /// This class takes the first row (the header) of a BelvitraCom List -L command
    /// and figures out what columns exist and how to map their values correctly
    /// to the correct fields of a BelvitraCom item.
    ///
    /// Once constructed, it can map values to any number of output objects.
    /// This is more efficient when parsing large number of items.
    /// </summary>
    public class BelvitraComListColumnsMapper
    {
        /// <summary>
        /// Each of these properties holds the zero-based header column of its field, or -1 when the
        /// header lacks it.
        /// </summary>
        public int Name { get; private set; } = -1;
        public int Card { get; private set; } = -1;
        public int Address { get; private set; } = -1;
        public int Register { get; private set; } = -1;
        public int LastWrite { get; private set; } = -1;
        public int LastRead { get; private set; } = -1;
        public int Packets { get; private set; } = -1;
        public int SentBytes { get; private set; } = -1;
        public int ReceivedBytes { get; private set; } = -1;
        public int Sequence { get; private set; } = -1;
        public int Log { get; private set; } = -1;

        /// <summary>
        /// Indexed by column position; unknown columns keep a no-op action.
        /// </summary>
        private List<Action<string, BelvitraComLogItem>> _fieldMap = new List<Action<string, BelvitraComLogItem>>();

        public BelvitraComListColumnsMapper(IEnumerable<string> columnNames, string whiteSpaceReplacement)
        {
            MapColumnNames(columnNames, whiteSpaceReplacement);
        }
       
        void MapColumnNames(IEnumerable<string> columnNames, string whiteSpaceReplacement)
        {
            // Two header names differ from the property they feed: 'Write' sets SentBytes and
            // 'Read' sets ReceivedBytes.
            Dictionary<string, System.Action<int>> columnToIndex = new Dictionary<string, System.Action<int>>(StringComparer.OrdinalIgnoreCase)
            {
                {"Name", col=>{Name=col;}},
                {"Card", col=>{Card=col;} },
                {"Address", col=>{Address=col;} },
                {"Register", col=> {Register=col;} },
                {"LastWrite", col=> {LastWrite=col;} },
                {"LastRead", col=> {LastRead=col;} },
                {"Packets", col=> {Packets=col;} },
                {"Write", col=> {SentBytes=col;} },
                {"Read", col=> {ReceivedBytes=col;} },
                {"Sequence", col=> {Sequence=col;} },
                {"Log", col=> {Log=col;} }
            };

            var column = 0;
            foreach (var columnName in columnNames)
            {
                if (columnToIndex.TryGetValue(columnName, out var setter))
                {
                    // A repeated header name overwrites the earlier position, so only its last
                    // column gets a setter and the earlier one stays a no-op.
                    setter(column);
                }
                // Added for every column, so _fieldMap.Count equals the header width before the
                // setters below replace entries.
                _fieldMap.Add((v, s) => { });
                column++;
            }
            if (Name != -1)
            {
                _fieldMap[Name] = (v, item) => item.Name = v;
            }
            if (Card != -1)
            {
                _fieldMap[Card] = (v, item) => item.Card = v;
            }
            if (Address != -1)
            {
                _fieldMap[Address] = (v, item) => item.Address = v;
            }
            if (Register != -1)
            {
                // Register, Packets, ReceivedBytes, Sequence and Log go through int.Parse, so a
                // non-numeric cell in those columns throws a FormatException.
                _fieldMap[Register] = (v, item) => item.RegisterAddress = ParseInt(v);
            }
            if (LastWrite != -1)
            {
                // A cell equal to the whitespace replacement marker is stored as an empty string;
                // this comparison ignores case.
                _fieldMap[LastWrite] = (v, item) => item.LastWrite = v.Equals(whiteSpaceReplacement, StringComparison.OrdinalIgnoreCase)?string.Empty: v;
            }
            if (LastRead != -1)
            {
                _fieldMap[LastRead] = (v, item) => item.LastRead = v;
            }
            if (Packets != -1)
            {
                _fieldMap[Packets] = (v, item) => item.Packets = ParseInt(v);
            }
            if (SentBytes != -1)
            {
                // Same marker check as LastWrite, but compared exactly.
                _fieldMap[SentBytes] = (v, item) => item.SentBytes = v == whiteSpaceReplacement? string.Empty: v;
            }
            if (ReceivedBytes != -1)
            {
                _fieldMap[ReceivedBytes] = (v, item) => item.ReceivedBytes = ParseInt(v);
            }
            if (Sequence != -1)
            {
                _fieldMap[Sequence] = (v, item) => item.Sequence = ParseInt(v);
            }
            if (Log != -1)
            {
                _fieldMap[Log] = (v, item) => item.Log = ParseInt(v);
            }
        }

        static int ParseInt(string text)
        {
            // The Integer style with invariant culture allows surrounding white space and a
            // leading sign, e.g. ' -12' gives -12.
            return int.Parse(text, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        public void MapColumnValuesToFields(BelvitraComLogItem com, IEnumerable<string> columnValues)
        {
            var column = 0;
            foreach (var columnValue in columnValues)
            {
                // Cells beyond the header width are ignored, and a shorter row leaves the
                // remaining fields at their defaults.
                if (column >= _fieldMap.Count)
                {
                    break;
                }
                _fieldMap[column](columnValue, com);
                column++;
            }
        }

        /// <summary>
        /// A new item is created for every row, so rows never share state.
        /// </summary>
        public BelvitraComLogItem CreateBelvitraComLogItemFromColumnValues(IEnumerable<string> columnValues)
        {
            BelvitraComLogItem item = new BelvitraComLogItem();
            MapColumnValuesToFields(item, columnValues);
            return item;
        }
    }
}
