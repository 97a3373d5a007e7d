/*
 * Collects metadata for rack positions, keyed by normalised position name and ignoring case. Load
 * reads a block from a MethodParser. The first line is a header that starts with Position and
 * names predefined or '#'/'$' custom columns, each later line gives a position and its values in
 * column order, and END closes the block. Load reports errors to the parser rather than throwing.
 * AddDataFromTableWithoutValidation builds positions from tab-separated text and throws on format
 * errors, and AddPositionData adds single values. DataKeySyntax supplies the predefined column
 * definitions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
using Solrato.Platform20.Control.MethodRun.InternalExceptions;

namespace Solrato.Platform20.Control.MethodRun.Metadata
{
    internal class RackPositionsData
    {
        /// <summary>
        /// Returns the live dictionary, so changes made through it change this object.
        /// </summary>
        public Dictionary<string, RackPositionData> Positions => _positions;

        public int Count => _positions.Count;

		/// <summary>
		/// One header column: its name, whether every value in it is locked, and the definition
		/// that validates and types its values.
		/// </summary>
		private class ColumnItem
		{
			public string Name { get;  }
			public bool IsLocked { get;  }
			public ArgumentDefinitionBase ArgumentDefinition { get; }

			public ColumnItem(String name, bool isLocked, ArgumentDefinitionBase argumentDefinition)
			{
				Name = name;
				IsLocked = isLocked;
				ArgumentDefinition = argumentDefinition;
			}
		}

        /// <summary>
        /// Keyed by the normalised RackPositionData.Position, compared ignoring case.
        /// </summary>
        private readonly Dictionary<string, RackPositionData> _positions =
            new Dictionary<string, RackPositionData>(StringComparer.OrdinalIgnoreCase);

        protected MetaDataKeySyntax DataKeySyntax = new MetaDataKeySyntax();

        public RackPositionsData()
        {
            // Loads the predefined keys that header columns are matched against.
            DataKeySyntax.PopulateWithInjectionMetaData();
        }

        /// <summary>
        /// The lookup uses the normalised Position, the same key the entry is stored under.
        /// </summary>
        internal void AddPositionData(string positionName, string metadataName, string value)
        {
            RackPositionData data;
            // This entry is built only to obtain the normalised key and is stored only when the
            // position is new, so repeated calls for one position add to the same stored entry.
            var entry = new RackPositionData(positionName);
            if (!_positions.TryGetValue(entry.Position, out data))
            {
                data = entry;
                _positions.Add(data.Position, data);
            }
            data.AddOrReplace(metadataName, value);
        }

        private void DoLoad(MethodParser methodParser, PrerunContext prerunContext)
        {
            StringParser lineParser;
            string exceptionText = null;

            prerunContext.CurrentCommandBlock = null; // Not used by LoadMetadata
            // Stays null until the first non-END line, which is read as the header. After that,
            // every line is a position row.
            var columns = (List<ColumnItem>) null;

            while (methodParser.TryGetNextLine(out lineParser))
            {
                var rackEntryTokenString = lineParser.GetNextToken();

                // END closes the block. Any further text on that line is reported, but the block
                // is still closed.
                if (rackEntryTokenString.Equals("END", StringComparison.OrdinalIgnoreCase))
                {// "END"
                    if (!lineParser.IsEndReached()) { methodParser.AddErrorMessage(lineParser, "Unexpected text after END statement"); };
                    return;
                }
                
                if (columns == null)
                {
                    columns = new List<ColumnItem>();

                    // If the header is rejected, the rest of the block up to its END is skipped.
                    if (!TryLoadColumnDefinitions(columns, methodParser, rackEntryTokenString, lineParser))
                    {
                        methodParser.GotoNextEndStatement();
                        return;
                    }
                    continue;
                }

				var itemIsLocked = false;
                var firstCharIndex = rackEntryTokenString.Length; // index of last char plus 1
                // The '^' is stripped before validation and normalisation. The length check keeps
                // an empty token from being indexed.
                if (firstCharIndex > 0 && rackEntryTokenString[firstCharIndex - 1] == '^')
                {// Flag any the entries for this rack position as locked
                    itemIsLocked = true;
                    rackEntryTokenString = rackEntryTokenString.Substring(0, firstCharIndex - 1);
                }

                // An invalid position name is only reported; the row is still parsed and stored.
                if (!PosArgumentDefinition.VerifyPositionName(rackEntryTokenString, false, prerunContext, ref exceptionText))
                { methodParser.AddErrorMessage(lineParser, exceptionText); }

                var entry = new RackPositionData(rackEntryTokenString);
                // Duplicates are compared on the normalised key, so two spellings of one tray
                // position collide. The whole row is then skipped.
                if (_positions.ContainsKey(entry.Position))
                {
                    methodParser.AddErrorMessage(lineParser, "Position " + rackEntryTokenString + " has already been defined");
                }
                else
                {
                    // Parse data for each column
                    var itemCount = 0;
                    string rackEntryString;
					bool isLocked;
					// Values map to columns by order. Extra values stop the row with a single
					// error.
					while (lineParser.TryGetNextToken(out rackEntryString, out isLocked))
                    {
                        if (itemCount >= columns.Count)
                        {
                            methodParser.AddErrorMessage(lineParser, "Too many parameters");
                            break;
                        }
                        var column = columns[itemCount++];
                         
                        // A value is locked if its own token, its row or its column is locked.
                        isLocked = isLocked || itemIsLocked || column.IsLocked;
                        if (rackEntryString.Equals("<null>", StringComparison.OrdinalIgnoreCase))
                        {
                            // <null> stores an item with a null Value, typed by the column, in
                            // text and numeric columns alike.
                            entry.AddOrReplace(new MetadataItem(column.Name, column.ArgumentDefinition.IsNumeric ? MetadataType.Number : MetadataType.Text, isLocked));
                            continue;
                        }

                        // Check for "#NA" value
                        if (column.ArgumentDefinition.IsNumeric && rackEntryString.Equals("#NA", StringComparison.OrdinalIgnoreCase))
                        {// VALUE IS#NA
                            // #NA is accepted only in numeric columns, where it becomes a null
                            // number. In text columns it goes through the normal syntax check.
                            entry.AddOrReplace(new MetadataItem(column.Name, MetadataType.Number, isLocked));

                        }
                        else if (!column.ArgumentDefinition.IsSyntaxOk(rackEntryString, prerunContext, ref exceptionText))
                        {
                            // A value that fails the column's syntax check is reported and left
                            // out of the entry.
                            methodParser.AddErrorMessage(lineParser, exceptionText);
                        }
                        else if (column.ArgumentDefinition.IsNumeric)
                        {
                            // Parsed in the invariant culture with exponents allowed, so "1.5e-3"
                            // gives 0.0015.
                            entry.AddOrReplace(new MetadataItem(column.Name,
                                                                double.Parse(rackEntryString, NumberStyles.Float,
                                                                             NumberFormatInfo.InvariantInfo), isLocked));
                        }
                        else
                        {
                            entry.AddOrReplace(new MetadataItem(column.Name, rackEntryString, isLocked));
                        }
                    }
                    // Only the first missing column is named. The row is stored anyway with the
                    // values it had.
                    if (itemCount < columns.Count)
                    {
                        var columnName = columns[itemCount].Name;
                        methodParser.AddErrorMessage(lineParser, String.Format(CultureInfo.InvariantCulture, "Missing \"{0}\" parameter", columnName));
                    }
                    _positions.Add(entry.Position, entry);
                }
            } // while

            // Reached when the lines run out before END. With no header read this is an error;
            // otherwise the parser moves to the next END.
            if (columns == null)
            {
                methodParser.AddErrorMessage(lineParser, "Unexpected end of file");
                return;
            }
            methodParser.GotoNextEndStatement();
        }
        internal void Load(MethodParser methodParser, PrerunContext prerunContext)
        {
            try
            {
                // Any MdlSyntaxException from parsing becomes an error message, and parsing
                // resumes at the next END.
                DoLoad(methodParser, prerunContext);
            }
            catch (MdlSyntaxException e)
            {
                methodParser.AddErrorMessage(e.MdlErrorMessage);
                methodParser.GotoNextEndStatement();
            }
        }

        private bool TryLoadColumnDefinitions(List<ColumnItem> columns, MethodParser methodParser, string positionName, StringParser lineParser)
        {
            try
            {
                // One instance of each definition is shared by all custom columns of that type.
                var stringDefinition = new StrArgumentDefinition(50);
                var realDefinition = new RealArgumentDefinition();
                var checkEntry = new Dictionary<String, ColumnItem>(StringComparer.OrdinalIgnoreCase);

				// The first header token must be Position or Position$, ignoring case.
				if (!positionName.Equals("POSITION", StringComparison.OrdinalIgnoreCase) && !positionName.Equals("POSITION$", StringComparison.OrdinalIgnoreCase))
                {
                    methodParser.AddErrorMessage(lineParser, "Missing required \"Position\" column");
                    return false;
                }

            	string metaDataTypeString;
				bool keyNameIsLocked;
				while (lineParser.TryGetNextToken(out metaDataTypeString, out keyNameIsLocked))
                {
                    ColumnItem column;
                    ArgumentDefinitionBase valueType;
                    // Predefined keys are tried first, and the lookup strips '#' or '$', so
                    // "Conc$" resolves to the predefined Conc. The suffix is reported, but the
                    // column is still added under the name as written.
                    if (DataKeySyntax.TryGetDefinition(metaDataTypeString, out valueType))
                    {
                        column = new ColumnItem(metaDataTypeString, keyNameIsLocked, valueType);
                        if (MetadataItem.IsCustomData(metaDataTypeString))
                        {
                            methodParser.AddErrorMessage(lineParser, "Custom key suffix '$' or '#' is not allowed with predefined meta data keys.");
                        }
                    }
                    else if (metaDataTypeString.EndsWith("$", StringComparison.OrdinalIgnoreCase))
                    {
                        // '$' marks a custom text column, and the suffix is removed from the
                        // column name.
                        metaDataTypeString = metaDataTypeString.Substring(0, metaDataTypeString.Length - 1);
                        column = new ColumnItem(metaDataTypeString, keyNameIsLocked, stringDefinition);
                    }
                    else if (metaDataTypeString.EndsWith("#", StringComparison.OrdinalIgnoreCase))
                    {
                        // '#' marks a custom numeric column, checked by a default
                        // RealArgumentDefinition.
                        metaDataTypeString = metaDataTypeString.Substring(0, metaDataTypeString.Length - 1);
                        column = new ColumnItem(metaDataTypeString, keyNameIsLocked, realDefinition);
                    }
                    else
                    {
                        // An unknown name without a suffix rejects the whole header.
                        methodParser.AddErrorMessage(lineParser, "Expecting: " + DataKeySyntax.GetSupportedKeys()+ ". Or use the '$' or '#' suffix to define a custom value.");
                        return false;
                    }
                    // Repeated column names, compared ignoring case after any custom suffix is
                    // stripped, reject the header.
                    if (checkEntry.ContainsKey(metaDataTypeString))
                    {
                        methodParser.AddErrorMessage(lineParser, String.Format(CultureInfo.InvariantCulture, "Meta data name (column title) \"{0}\" has alread been used", metaDataTypeString));
                        return false;
                    }
                    checkEntry.Add(metaDataTypeString, column);
                    columns.Add(column);
                } // while
				// Returns true even when a suffixed predefined key was reported above.
				return true;
            }
            catch (MdlSyntaxException e)
            {
                methodParser.AddErrorMessage(e.MdlErrorMessage);
                return false;
            }
        }

        internal bool TryGetPosition(string positionName, out RackPositionData rackPosition)
        {
            // The name is looked up as given, without the tray normalisation RackPositionData
            // applies, so it must match the stored Position form, ignoring case.
            return _positions.TryGetValue(positionName, out rackPosition);
        }

        /// <summary>
        /// Prefix matching requires a non-digit after the tray number, so tray 1 does not match "T10...".
        /// </summary>
        internal List<string> GetPositionsForTray(int trayPosition)
        {
            string prefix = String.Format(CultureInfo.InvariantCulture, "T{0}", trayPosition);
            // Example: for tray 1 the prefix is "T1", and a name that is exactly "T1" also
            // matches. Results are sorted ignoring case.
            return _positions.Keys.Where(name => name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
                                                 && !(name.Length > prefix.Length && char.IsDigit(name[prefix.Length])))
                                .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
                                    .ToList();
        }

        internal void AddDataFromTableWithoutValidation(string table)
        {
            // Empty lines are dropped before indexing, so row numbers in messages count only
            // non-empty lines. The table needs at least one line, or rows[0] throws
            // IndexOutOfRangeException.
            var rows = table.Split(Common.CrLfArray, StringSplitOptions.RemoveEmptyEntries);
            string[] headerColumns = rows[0].Split(Common.TabArray);
            var columnNames = new String[headerColumns.Length];
            var lockedColumns = new bool[headerColumns.Length];
            var columnTypes = new MetadataType[headerColumns.Length];
            // Column 0 holds the position, and its header text is ignored. Every other header
            // needs a '#' (number) or '$' (text) suffix, optionally followed by '^' to lock the
            // column, as in "Conc#^".
            for (var i = 1; i < headerColumns.Length; i++)
            {
                var columnName = headerColumns[i].Trim();
                if (columnName.EndsWith("^", StringComparison.Ordinal))
                {
                    lockedColumns[i] = true;
                    columnName = columnName.Substring(0, columnName.Length - 1);
                }
                if (columnName.EndsWith("#", StringComparison.Ordinal))
                {
                    columnTypes[i] = MetadataType.Number;
                }
                else if (columnName.EndsWith("$", StringComparison.Ordinal))
                {
                    columnTypes[i] = MetadataType.Text;
                }
                else
                {
                    // Column numbers in messages are 1-based.
                    throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Missing data type suffix: '{0}' column={1}", columnName, i+1));
                }
                columnName = columnName.Substring(0, columnName.Length - 1);
                columnNames[i] = columnName;
            }
            for (var i = 1; i < rows.Length; i++)
            {
                String row = rows[i];
                if (String.IsNullOrWhiteSpace(row))
                { continue;}
                string[] entries = row.Split(Common.TabArray);
                // Every row must have exactly as many tab-separated fields as the header.
                if (entries.Length != columnNames.Length)
                {
                    throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Invalid number of columns on line: {0}", i+1));
                }
                var positionName = entries[0].Trim();
                var positionLocked = positionName.EndsWith("^", StringComparison.Ordinal);
                if (positionLocked)
                {
                    positionName = positionName.Substring(0, positionName.Length - 1);
                }
                var position = new RackPositionData(positionName);
                for (int j = 1; j < entries.Length; j++)
                {
                    var columnName = columnNames[j];

                    var value = entries[j].Trim();
                    // A trailing '^' on a value locks it, and position and column locks also
                    // apply.
                    var valueLocked = value.EndsWith("^", StringComparison.Ordinal);
                    if (valueLocked)
                    {
                        value = value.Substring(0, value.Length - 1);
                    }
                    valueLocked = valueLocked || positionLocked || lockedColumns[j];

                    MetadataItem item;
                    if (columnTypes[j] == MetadataType.Number)
                    {
                        // An empty numeric field adds no item at all, unlike an empty text field,
                        // which is stored as "".
                        if (String.IsNullOrWhiteSpace(value)) {continue;}
                        double numberValue;
                        if (!double.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out numberValue))
                        {
                            throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Invalid number: '{0}' on row: {1} col: {2}, name: {3}", value, i + 1, j + 1, columnName));
                        }
                        item = new MetadataItem(columnName, numberValue, valueLocked);
                    }
                    else
                    {
                        item = new MetadataItem(columnName, value, valueLocked);
                    }
                    position.Add(item);
                }
                // Dictionary.Add throws ArgumentException if the normalised position already
                // exists, ignoring case. Rows are never merged here.
                _positions.Add(position.Position, position);
            }
        }
    }
}
