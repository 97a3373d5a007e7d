/*
 * Holds a table of externally parsed text rows, maps its columns onto the commands of one assay
 * step, and validates the mapping before applying it as new cycles. Data enters through SetData
 * and is copied and rewritten with the chosen decimal character into ParsedData. From that copy it
 * is turned into TableDataRow objects and one SelectionColumn per cell position. The header and
 * decimal-character setters re-run parts of this pipeline and notify the registered
 * IExternalDataUpdated callback. ColumnsList stays null until non-empty data has been set, unless
 * UpdateColumnsList sets it, and PlateMappings stays null until UpdatePlateMappings is called, so
 * the tray, GxP and channel queries need both. Validation methods return a ValidationResult whose
 * first argument is true when an error was found, and ApplyImportToCommands adds cycle instances
 * to the assay step that RemoveCycles can take away again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    /// <summary>
    /// Import state for a single assay step: the imported table, the column-to-command mappings and
    /// the plate mappings, plus the checks run on them before cycles are created.
    /// </summary>
    public class ExternalDataImportModel
    {
        /// <summary>
        /// Sentinel for DefinedNumberOfTrays; IsAutoPopulateTrays compares against it and
        /// SwitchToAutoPopulateTrays assigns it.
        /// </summary>
        public const int AutoPopulateTrays = 0;

        private readonly AssayStep _assayStep;
        private readonly List<RackDefinition> _availableRackTypes;
        /// <summary>
        /// Hotel whose trays UpdateTrays rewrites and whose plate names the Hotel region passes
        /// through; the GxP and 384 checks read _method.Hotel instead.
        /// </summary>
        private readonly Hotel _hotel;

        private readonly Method _method;
        /// <summary>
        /// Rebuilt from ParsedData on every UpdateRowsAndColumns call; starts as an empty list so
        /// header handling and RowsSelectedForImport work before any data arrives.
        /// </summary>
        private List<TableDataRow> _rows;
        /// <summary>
        /// Column i describes cell i of every row, so indexes from ColumnsList.IndexOf are used
        /// directly as cell indexes throughout the validation code.
        /// </summary>
        private List<SelectionColumn> _columnsList;
        private bool _hasColumnHeaders;
        /// <summary>
        /// Kept as given so the decimal character can be switched any number of times; every
        /// conversion starts again from a copy of this list.
        /// </summary>
        private List<string[]> _originalData;
        /// <summary>
        /// Optional listener; every call goes through the null-conditional operator, so no callback
        /// simply means no notification.
        /// </summary>
        private IExternalDataUpdated _rowAndColumnUpdateCallback;
        private ExternalDataImportDecimalCharacter _decimalCharacter;

        #region Public/Internal Properties

        /// <summary>
        /// Flattened command list where each given command is preceded by its direct ChildCommands;
        /// this order decides which command the validation loops visit first and which entry
        /// FindCommand returns.
        /// </summary>
        public List<BaseCommand> Commands { get; private set; }
        /// <summary>
        /// Null until UpdatePlateMappings is called; UpdateTrays, UsesUnselectedPositions and the
        /// plate-information queries dereference it directly.
        /// </summary>
        internal List<PlateMapping> PlateMappings { get; private set; }
        /// <summary>
        /// Per-row copies of the original strings with numeric cells rewritten in the current
        /// culture; row objects are built from this, never from the original data.
        /// </summary>
        protected List<string[]> ParsedData { get; private set; }

        /// <summary>
        /// assayStep must be non-null here because its ChannelSelections are counted at once, even
        /// though AssayStepName and NumberOfCyclesInAssayStep guard against null.
        /// </summary>
        public ExternalDataImportModel(List<BaseCommand> commands, AssayStep assayStep, List<RackDefinition> availableRackTypes, Hotel hotel, int definedNumberOfTrays, bool isLockedChannels, string runningBuffer, Method method)
        {
            var allCommandsAndChildCommands = new List<BaseCommand>();

            foreach (BaseCommand baseCommand in commands)
            {
                // Children are added before their parent, so a child precedes the command it
                // belongs to in Commands.
                allCommandsAndChildCommands.AddRange(baseCommand.ChildCommands);
                allCommandsAndChildCommands.Add(baseCommand);
            }
            Commands = allCommandsAndChildCommands;

            _assayStep = assayStep;
            _availableRackTypes = availableRackTypes;
            _hotel = hotel;
            _method = method;

            DefinedNumberOfTrays = definedNumberOfTrays;
            // Counted once at construction; only EnableAllChannels recalculates it later.
            NumberOfUsedChannels = assayStep.ChannelSelections.Count(c => c.IsChannelUsed);
            IsLockedChannels = isLockedChannels;
            RunningBuffer = runningBuffer;

            _hasColumnHeaders = true;
            // Goes through the property setter, but with no original data yet the re-parse returns
            // early and no callback is registered, so only the field changes.
            SelectedDecimalCharacter = ExternalDataImportDecimalCharacter.Dot;
            RemoveExistingCycles = true;
            // A fresh empty list, so UpdateHeaders and RowsSelectedForImport see zero rows instead
            // of null.
            _rows = new List<TableDataRow>();
        }

        public int DefinedNumberOfTrays { get; private set; }
        public int NumberOfUsedChannels { get; private set; }

        public bool IsAutoPopulateTrays => DefinedNumberOfTrays == AutoPopulateTrays;
        public bool IsLockedChannels { get; }
        public string RunningBuffer { get; }

        /// <summary>
        /// True whenever the assay step has any recurrence type other than None.
        /// </summary>
        public bool IsWithinStep => (_assayStep.RecurrenceType != RecurrenceType.None);

        /// <summary>
        /// Setting the same value is a no-op; a change re-marks the header row and refreshes column
        /// titles and type checks without rebuilding the rows.
        /// </summary>
        public bool HasColumnHeaders
        {
            get { return _hasColumnHeaders; }
            set
            {
                if (_hasColumnHeaders == value)
                {
                    return;
                }
                _hasColumnHeaders = value;
                UpdateHeaders();
            }
        }

        public string AssayStepName => (_assayStep == null) ? string.Empty : _assayStep.Name;

        /// <summary>
        /// A change re-parses the original data with the new separator, rebuilds rows and column
        /// settings, and then raises CellValueUpdated on the callback.
        /// </summary>
        public ExternalDataImportDecimalCharacter SelectedDecimalCharacter
        {
            get { return _decimalCharacter; }
            set
            {
                if (value == _decimalCharacter)
                {
                    return;
                }
                _decimalCharacter = value;
                UpdateImportedValues();
                _rowAndColumnUpdateCallback?.CellValueUpdated();
            }
        }

        /// <summary>
        /// Starts as true from the constructor; the caller sets it freely.
        /// </summary>
        public bool RemoveExistingCycles { get; set; }

        /// <summary>
        /// Zero when there is no assay step; otherwise the number of entries in its cycle run
        /// collection.
        /// </summary>
        public int NumberOfCyclesInAssayStep => _assayStep != null ? _assayStep.CycleRunCollection.Count() : 0;
        #endregion

        /// <summary>
        /// Makes IsAutoPopulateTrays true from now on; nothing here restores the earlier tray
        /// count.
        /// </summary>
        public void SwitchToAutoPopulateTrays()
        {
            DefinedNumberOfTrays = AutoPopulateTrays;
        }

        #region Common Update Logic

        /// <summary>
        /// Parsing must come first because UpdateRowsAndColumns builds rows from ParsedData.
        /// </summary>
        private void UpdateImportedValues()
        {
            UpdateParsedDataUsingSelectedDecimalCharacter();
            UpdateRowsAndColumns();
        }

        /// <summary>
        /// With no original data, ParsedData is left as it was; otherwise every cell of a fresh
        /// copy is converted to the current culture.
        /// </summary>
        protected void UpdateParsedDataUsingSelectedDecimalCharacter()
        {
            if (_originalData == null)
            {
                return;
            }

            // Working on a copy keeps _originalData intact, so switching back to the other decimal
            // character re-reads the untouched text.
            ParsedData = CreateCopyOfOriginalData();

            CultureInfo currentCulture = CultureInfo.CurrentCulture;
            foreach (string[] data in ParsedData)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = ConvertNumberFromSelectedDecimalCharacterToCulture(data[i], currentCulture);
                }
            }
        }

        /// <summary>
        /// Copies each row array so that replacing cells in ParsedData never writes into the
        /// caller's arrays; the strings themselves are immutable and are shared.
        /// </summary>
        private List<string[]> CreateCopyOfOriginalData()
        {
            var parsedData = new List<string[]>();
            foreach (string[] data in _originalData)
            {
                var rowCopy = new string[data.Length];
                Array.Copy(data, rowCopy, data.Length);
                parsedData.Add(rowCopy);
            }
            return parsedData;
        }

        protected List<SelectionColumn> ColumnsList
        {
            get { return _columnsList; }
            private set { _columnsList = value; }
        }

        /// <summary>
        /// Replaces the column list reference directly, without updating settings or notifying the
        /// callback.
        /// </summary>
        protected void UpdateColumnsList(List<SelectionColumn> newList)
        {
            _columnsList = newList;
        }

        /// <summary>
        /// Parses with a fixed source culture chosen by the selected character and writes the
        /// number back with the given provider; text that does not parse is returned unchanged and
        /// null stays null. For example, with Dot selected, "2.50" parses in en-US to 2.50 and
        /// becomes "2,50" under a culture that uses a comma. Because leading signs and exponents
        /// are not in the allowed styles, "-1" or "1E3" are returned as given.
        /// </summary>
        protected string ConvertNumberFromSelectedDecimalCharacterToCulture(string value, IFormatProvider currentCulture)
        {
            if (value == null)
            {
                return null;
            }

            // Only whitespace, a decimal point and group separators are accepted, so signs,
            // currency symbols and exponents make the parse fail and leave the text as it is.
            const NumberStyles numberStyles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                                              NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands;
            CultureInfo sourceCulture;
            if (SelectedDecimalCharacter == ExternalDataImportDecimalCharacter.Comma)
            {
                sourceCulture = CultureInfo.CreateSpecificCulture("fr-FR");
            }
            else
            {
                sourceCulture = CultureInfo.CreateSpecificCulture("en-US");
            }
            if (decimal.TryParse(value, numberStyles, sourceCulture, out decimal number))
            {
                // decimal keeps its scale, so trailing zeros written in the source such as "2.50"
                // stay in the output.
                return number.ToString(currentCulture);
            }
            return value;
        }

        /// <summary>
        /// Clears every header flag, then marks the first included row as header when headers are
        /// on, and recomputes each column's title and numeric and position checks. With headers on
        /// and no included row, it returns before touching columns or raising the callback. With
        /// headers off, the loop needs ColumnsList to have been built by SetData.
        /// </summary>
        public void UpdateHeaders()
        {
            TableDataRow headers = null;
            _rows.ForEach(r => r.IsHeaderRow = false);
            if (HasColumnHeaders)
            {
                if (_rows.All(r => !r.IsIncluded))
                {
                    return;
                }
                headers = _rows.Where(r => r.IsIncluded).ToList().First();
                // The flag must be set before the column checks, because those read
                // RowsSelectedForImport, which leaves the header row out.
                headers.IsHeaderRow = true;
            }

            for (int c = 0; c < ColumnsList.Count; c++)
            {
                // The header row has to have at least as many cells as there are columns, since
                // its cells are read by column index.
                ColumnsList[c].UpdateSettings(headers != null ? headers.Cells[c].Value : string.Empty,
                                              IsDataNumericOrEmpty(c),
                                              IsDataPositions(c));
            }

            _rowAndColumnUpdateCallback?.ColumnAndRowUpdated();
        }

        /// <summary>
        /// Stores the given list itself, not a copy, and immediately re-parses it and rebuilds rows
        /// and columns; the list is read again on every later decimal-character change.
        /// </summary>
        public void SetData(List<string[]> parsedData)
        {
            _originalData = parsedData;
            UpdateImportedValues();
        }

        /// <summary>
        /// Null or empty ParsedData leaves the previous rows and columns in place. Otherwise new
        /// row objects replace the old ones, so any state held on earlier rows is not carried over.
        /// </summary>
        private void UpdateRowsAndColumns()
        {
            if (ParsedData == null || ParsedData.Count == 0)
            {
                return;
            }

            int start = 0;
            _rows?.Clear();
            _rows = new List<TableDataRow>();
            for (int r = start; r < ParsedData.Count; r++)
            {
                _rows.Add(new TableDataRow(ParsedData[r].Select(d => new TableDataCell(d, 35)).ToList()));
            }

            TableDataRow headers = null;
            if (HasColumnHeaders)
            {
                // Unlike UpdateHeaders, this takes the first included row without checking whether
                // one exists.
                headers = _rows.Where(r => r.IsIncluded).ToList().First();
                headers.IsHeaderRow = true;
            }

            // The first load creates one SelectionColumn per cell of the first row. Later loads
            // keep the existing columns and their mappings and only refresh titles and type flags,
            // so every row must still have at least that many cells.
            if (ColumnsList == null)
            {
                ColumnsList = new List<SelectionColumn>();
                TableDataRow firstRow = _rows.First();
                for (int c = 0; c < firstRow.Cells.Count; c++)
                {
                    string value = string.Empty;
                    if (headers != null)
                    {
                        value = headers.Cells[c].Value;
                    }
                    ColumnsList.Add(new SelectionColumn(value, IsDataNumericOrEmpty(c), IsDataPositions(c)));
                }
            }
            else
            {
                for (int c = 0; c < ColumnsList.Count; c++)
                {
                    string value = string.Empty;
                    if (headers != null)
                    {
                        value = headers.Cells[c].Value;
                    }
                    ColumnsList[c].UpdateSettings(value, IsDataNumericOrEmpty(c), IsDataPositions(c));
                }
            }
        }

        /// <summary>
        /// Returns the live list, so changes the caller makes to rows, such as inclusion, affect
        /// the model directly.
        /// </summary>
        public List<TableDataRow> DataRows()
        {
            return _rows;
        }

        /// <summary>
        /// The wrapper blocks adding or removing columns, but the SelectionColumn objects inside
        /// can still be changed.
        /// </summary>
        public IList<SelectionColumn> Columns()
        {
            return ColumnsList.AsReadOnly();
        }

        /// <summary>
        /// True only if at least one selected cell in the column is numeric and every other one is
        /// numeric or blank. For example "1", "", "2" gives true; "", "" gives false because
        /// nothing is numeric; "1", "x" gives false.
        /// </summary>
        private bool IsDataNumericOrEmpty(int columnIndex)
        {
            // Rows that are not Included should not be taken into account
            if (RowsSelectedForImport().Select(row => row.Cells[columnIndex]).Any(c => c.IsNumeric) )
            {
                return RowsSelectedForImport().Select(row => row.Cells[columnIndex]).All(c => c.IsNumeric || string.IsNullOrWhiteSpace(c.Value));
            }
            return false;
        }

        private bool IsDataPositions(int columnIndex)
        {
            // All over no rows is true, so a column counts as positions when no row is selected
            // for import.
            return RowsSelectedForImport().Select(row => row.Cells[columnIndex]).All(c => c.IsLegalPosition);
        }

        /// <summary>
        /// Yields an empty list for a command that is not in Commands; otherwise the variable names
        /// of the matching command.
        /// </summary>
        public IEnumerable<string> CustomVariables(BaseCommand command)
        {
            BaseCommand baseCommand = FindCommand(command);
            if (baseCommand == null)
            {
                return new List<string>();
            }
            return baseCommand.CustomVariableNames();
        }

        /// <summary>
        /// Contains uses the command's equality, but the result is the first entry in Commands with
        /// the same Id, which can be an earlier entry sharing that Id.
        /// </summary>
        private BaseCommand FindCommand(BaseCommand command)
        {
            if (Commands.Contains(command))
            {
                return Commands.Find(c => c.Id == command.Id);
            }
            return null;
        }
        /// <summary>
        /// False for commands not in Commands; otherwise the command decides whether it can have
        /// custom variables.
        /// </summary>
        public bool IsCustomVariablesAllowed(BaseCommand command)
        {
            BaseCommand baseCommand = FindCommand(command);
            if (baseCommand == null)
            {
                return false;
            }
            return baseCommand.CanHaveCustomVariables();
        }

        /// <summary>
        /// For each cycle-row group, adds one new cycle to the assay step and applies the column
        /// mappings to every command's cycle data in it. reagentFlaskContent is passed by reference
        /// through every call, so changes made for one row are seen by the next. If a validation
        /// exception occurs, all cycles created so far, including the current one, are attached to
        /// it before it is rethrown, letting the caller remove them with RemoveCycles. Other
        /// exceptions leave the created cycles on the step.
        /// </summary>
        public List<CycleInstance> ApplyImportToCommands(IEnumerable<ICycleRows> cycleRows, ref PositioningVial reagentFlaskContent)
        {

            var newCycles = new List<CycleInstance>();
            foreach (var cycleRow in cycleRows)
            {
                CycleInstance newCycle = _assayStep.AddCycleDataRow();
                newCycles.Add(newCycle);
                foreach (var command in newCycle.CycleDataRow.TotalCommandCycleDataList())
                {
                    try
                    {
                        cycleRow.ApplyColumnMappings(command, ColumnsList, ref reagentFlaskContent);
                    }
                    catch (ExternalDataImportValidationException ex)
                    {
                        ex.CreatedCycleInstances.AddRange(newCycles);
                        throw;
                    }
                }
            }
            return newCycles;
        }

        /// <summary>
        /// Only PositionedCycleRows groups are checked; other groups always pass, and the first
        /// group hitting a locked position makes the result false.
        /// </summary>
        public bool ValidateCycleRowsForGxpLockedPositions(IEnumerable<ICycleRows> cycleRowsList)
        {
            var positionedCycleRows = cycleRowsList.Where(x => x is PositionedCycleRows).Cast<PositionedCycleRows>().ToList();
            if (positionedCycleRows.Any())
            {
                foreach (var positionedCycleRow in positionedCycleRows)
                {
                    if (!ValidatePositionedCycleRowForGxpLockedPosition(positionedCycleRow))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// For each command, finds its mapped position and plate-id columns, using -1 when a column
        /// is not mapped. It then turns every non-bottle position in the group into a hotel
        /// position using the tray and rack from the plate mapping, and returns false as soon as
        /// the method reports that position as coming from a locked assay step. PlateMappingToUse
        /// receives -1 when the command has no plate-id column.
        /// </summary>
        private bool ValidatePositionedCycleRowForGxpLockedPosition(PositionedCycleRows positionedCycleRow)
        {
            foreach (var command in Commands)
            {
                var commandPositionColumn = ColumnsList.FirstOrDefault(x => x.Command == command && x.IsPositionColumn);
                var commandPlateIdColumn = ColumnsList.FirstOrDefault(x => x.Command == command && x.IsPlateIdColumn);
                var commandPositionColumnIndex = commandPositionColumn != null ? ColumnsList.IndexOf(commandPositionColumn) : -1;
                var commandPlateIdColumnIndex = commandPlateIdColumn != null ? ColumnsList.IndexOf(commandPlateIdColumn) : -1;
                foreach (var cycleRow in positionedCycleRow.Rows)
                {
                    var ignore = commandPlateIdColumnIndex != -1 ? cycleRow.Row[commandPlateIdColumnIndex].Value : null;
                    var position = commandPositionColumnIndex != -1 ? cycleRow.Row[commandPositionColumnIndex].Value : null;
                    if (position != null && !PositionParser.IsReagentBottleName(position))
                    {
                        var importedVialPosition = cycleRow.Row[commandPositionColumnIndex].PlatePosition;
                        var plateMapping = positionedCycleRow.PlateMappingToUse(commandPlateIdColumnIndex);
                        var injectPosition = new InjectPosition(new HotelPosition(plateMapping.TrayIndex, plateMapping.RackIndex, importedVialPosition.Row, importedVialPosition.Column));
                        
                        if (_method.FromLockedAssayStep(injectPosition))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Materialises the input once so it can be enumerated twice. Pooling rules on positioned
        /// groups are checked first, then each group's own position check, and the first error
        /// found is returned. A result of false with an empty message means everything passed.
        /// </summary>
        public ValidationResult ValidateGeneratedCycleRows(IEnumerable<ICycleRows> cycleRowsList)
        {
            var cycleRows = cycleRowsList as ICycleRows[] ?? cycleRowsList.ToArray();
            var positionedCycleRow = cycleRows.Where(x => x is PositionedCycleRows).Cast<PositionedCycleRows>().ToList();
            if (positionedCycleRow.Any())
            {
                foreach (var item in positionedCycleRow)
                {
                    var errorValidationResult = ValidatePositionedCycleRow(item, positionedCycleRow);
                    if (errorValidationResult != null)
                    {
                        return errorValidationResult;
                    }
                }
            }

            foreach (ICycleRows cycleRow in cycleRows)
            {
                ValidationResult result = cycleRow.ValidatePositions(Commands, ColumnsList);
                if (result.HasValidationError)
                {
                    return result;
                }
            }

            return new ValidationResult(false, string.Empty);
        }
        
        /// <summary>
        /// For every command and row holding a non-bottle position, scans all commands again and
        /// collects the rows in all groups that use the same position, and the same plate when both
        /// are known, in that inner command's columns. A single match for another command means two
        /// commands share the position. More than one match means the position repeats in any case.
        /// Either case goes through the pooling rules, while a single match for the same command is
        /// just the row itself. For example, "A1" on plate "P1" in two cycle groups of the same
        /// command gives two matches.
        /// </summary>
        private ValidationResult ValidatePositionedCycleRow(PositionedCycleRows positionedCycleRow, List<PositionedCycleRows> positionedCycleRows)
        {
            foreach (var command in Commands)
            {
                var commandPositionColumn = ColumnsList.FirstOrDefault(x => x.Command == command && x.IsPositionColumn);
                var commandPlateIdColumn = ColumnsList.FirstOrDefault(x => x.Command == command && x.IsPlateIdColumn);
                var commandPositionColumnIndex = commandPositionColumn != null ? ColumnsList.IndexOf(commandPositionColumn) : -1;
                var commandPlateIdColumnIndex = commandPlateIdColumn != null ? ColumnsList.IndexOf(commandPlateIdColumn) : -1;
                foreach (var cycleRow in positionedCycleRow.Rows)
                {
                    var plateValue = commandPlateIdColumnIndex != -1 ? cycleRow.Row[commandPlateIdColumnIndex].Value : null;
                    var positionValue = commandPositionColumnIndex != -1 ? cycleRow.Row[commandPositionColumnIndex].Value : null;
                    if (positionValue != null && !PositionParser.IsReagentBottleName(positionValue))
                    {

                        foreach (var innerCommand in Commands)
                        {
                            var innerCommandPositionColumn = ColumnsList.FirstOrDefault(x => x.Command == innerCommand && x.IsPositionColumn);
                            var innerCommandPlateIdColumn = ColumnsList.FirstOrDefault(x => x.Command == innerCommand && x.IsPlateIdColumn);
                            var positionIndexInner = innerCommandPositionColumn != null ? ColumnsList.IndexOf(innerCommandPositionColumn) : -1;
                            var plateIndexInner = innerCommandPlateIdColumn != null ? ColumnsList.IndexOf(innerCommandPlateIdColumn) : -1;
                            var duplicateList = BuildCycleRowDuplicateList(positionedCycleRows, plateValue, positionIndexInner, plateIndexInner, positionValue);

                            // The two conditions cannot both hold, so ValidatePooledDuplicates
                            // runs at most once per inner command.
                            if (innerCommand != command && duplicateList.Count == 1)
                            {
                                var validationError = ValidatePooledDuplicates(cycleRow, positionedCycleRows, duplicateList, commandPositionColumnIndex, commandPlateIdColumnIndex, innerCommand, command);
                                if (validationError != null)
                                {
                                    return validationError;
                                }
                            }

                            if (duplicateList.Count > 1)
                            {
                                var validatePooledDuplicates = ValidatePooledDuplicates(cycleRow, positionedCycleRows, duplicateList, commandPositionColumnIndex, commandPlateIdColumnIndex, innerCommand, command);
                                if (validatePooledDuplicates != null)
                                {
                                    return validatePooledDuplicates;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Matching is ordinal and case-sensitive because it uses == on strings. The plate is
        /// compared only when the outer row has a plate value and the inner command has both
        /// columns mapped; otherwise the position alone decides. With no inner position column
        /// nothing matches.
        /// </summary>
        private static List<CycleRow> BuildCycleRowDuplicateList(List<PositionedCycleRows> positionedCycleRows, 
                                                                 string plateValue, 
                                                                 int positionIndexInner, 
                                                                 int plateIndexInner, 
                                                                 string positionValue)
        {
            List<CycleRow> duplicateList = new List<CycleRow>();
            positionedCycleRows.ForEach(x =>
            {
                x.Rows.ForEach(y =>
                {
                    if (plateValue != null && positionIndexInner != -1 && plateIndexInner != -1)
                    {
                        if (y.Row[positionIndexInner].Value == positionValue &&
                            y.Row[plateIndexInner].Value == plateValue)
                        {
                            duplicateList.Add(y);
                        }
                    }
                    else if (positionIndexInner != -1)
                    {
                        if (y.Row[positionIndexInner].Value == positionValue)
                        {
                            duplicateList.Add(y);
                        }
                    }
                });
            });
            return duplicateList;
        }
        /// <summary>
        /// Builds "Plate: &lt;value&gt;" plus a new line, when a plate column is mapped, followed
        /// by "Position: &lt;value&gt;" for one row.
        /// </summary>
        private static string BuildErrorPositionInformation(CycleRow cycleRow, int positionIndex, int plateIndex)
        {
            var errorMessage = plateIndex != -1 ? $"Plate: {cycleRow.Row[plateIndex].Value + Environment.NewLine}" : "";
            errorMessage += $"Position: {cycleRow.Row[positionIndex].Value}";
            return errorMessage;
        }

        /// <summary>
        /// Same text as the single-row overload, taken from the first duplicate row.
        /// </summary>
        private static string BuildErrorPositionInformation(List<CycleRow> duplicateList, int positionIndex, int plateIndex)
        {
            var errorMessage = plateIndex != -1 ? $"Plate: {duplicateList.First().Row[plateIndex].Value + Environment.NewLine}" : "";
            errorMessage += $"Position: {duplicateList.First().Row[positionIndex].Value}";
            return errorMessage;
        }

        /// <summary>
        /// The groups containing any duplicate row must all have the same number of rows as the
        /// first such group. Then the mapped columns of both commands are sorted by command type
        /// and display name so their variables line up. For the same command, every mapped value
        /// must be equal row by row between the first group and each other group; for different
        /// commands the check is delegated. Returns null when pooling is allowed.
        /// </summary>
        private ValidationResult ValidatePooledDuplicates(CycleRow cycleRowToValidate, List<PositionedCycleRows> positionedCycleRows, List<CycleRow> duplicateList, int positionIndex, int plateIndex, BaseCommand innerCommand, BaseCommand command)
        {
            var result = positionedCycleRows.Where(x => x.Rows.Any(duplicateList.Contains)).ToList();
            // Callers pass a non-empty duplicate list taken from these same groups, so at least
            // one group matches and First finds it.
            var firstCycleRow = result.First();
            var restOfDuplicatePositions = result.Where(x => x != firstCycleRow).ToList();

            //All cycleRows has same numbers of columns
            if (restOfDuplicatePositions.Any(p => p.Rows.Count != firstCycleRow.Rows.Count))
            {
                return new ValidationResult(true, "Pooling can only be applied if the same number of channels are in use in all cycles.\n" + BuildErrorPositionInformation(duplicateList, positionIndex, plateIndex));

            }
                
            // Both index lists use the same ordering, so position i in each list refers to
            // corresponding variables of the two commands.
            var innerIndexes = MappedCommandsColumns(innerCommand).OrderBy(x => x.Command.CommandType).ThenBy(x => x.MappingDisplayName).Select(s => ColumnsList.IndexOf(s)).ToList();
            var outerIndexes = MappedCommandsColumns(command).OrderBy(x => x.Command.CommandType).ThenBy(x => x.MappingDisplayName).Select(s => ColumnsList.IndexOf(s)).ToList();

            if (innerCommand == command)
            {
                for (int index = 0; index < firstCycleRow.Rows.Count; index++)
                {
                    var outerCycleRow = firstCycleRow.Rows[index];
                    foreach (var item in restOfDuplicatePositions)
                    {
                        // Indexing by the same row number is possible because the row counts were
                        // checked equal above.
                        var innerCycleRow = item.Rows[index];
                        foreach (var innerIndex in innerIndexes)
                        {
                            // An ordinal string comparison, so "1.0" and "1.00" count as different
                            // values.
                            if (outerCycleRow.Row[innerIndex].Value != innerCycleRow.Row[innerIndex].Value)
                            {
                                return new ValidationResult(true, "Pooling can only be applied if all variable values are identical. \n" + BuildErrorPositionInformation(outerCycleRow, positionIndex, plateIndex));
                            }
                        }
                    }
                }
            }
            else
            {
                var validationPooledDuplicateDifferntCommando = ValidationPooledDuplicateDifferntCommando(cycleRowToValidate, duplicateList, positionIndex, plateIndex, command, innerIndexes, outerIndexes);
                if (validationPooledDuplicateDifferntCommando != null)
                {
                    return validationPooledDuplicateDifferntCommando;
                }

            }
            return null;
        }

        /// <summary>
        /// Pooling across two commands needs the same number of mapped columns, and for each pair
        /// the same command type and custom variable name. Then the value in every outer column of
        /// the validated row must equal the corresponding inner column of every duplicate row. The
        /// first rule broken returns its message; null means all pass.
        /// </summary>
        private ValidationResult ValidationPooledDuplicateDifferntCommando(CycleRow cycleRowToValidate, List<CycleRow> duplicateList, int positionIndex, int plateIndex, BaseCommand command,
                                                                           List<int> commandIndexesInner, List<int> commandIndexesOuter)
        {
            if (commandIndexesInner.Count != (MappedCommandsColumns(command)).Count())
            {
                return new ValidationResult(true, "Pooling can only be applied for cycles with the same number of variables. \n" + BuildErrorPositionInformation(duplicateList, positionIndex, plateIndex));
            }

            // commandIndexesOuter comes from the same column set that is counted above, so after
            // that check both lists have the same length.
            for (int i = 0; i < commandIndexesOuter.Count; i++)
            {
                if (ColumnsList[commandIndexesOuter[i]].Command.CommandType != ColumnsList[commandIndexesInner[i]].Command.CommandType)
                {
                    return new ValidationResult(true, "Pooling can only be applied within the same command. \n" + BuildErrorPositionInformation(duplicateList, positionIndex, plateIndex));
                }

                if (ColumnsList[commandIndexesOuter[i]].VariableNameForCustomVariableColumnMapping != ColumnsList[commandIndexesInner[i]].VariableNameForCustomVariableColumnMapping)
                {
                    return new ValidationResult(true, "Pooling can only be applied if all variable values are identical. \n" + BuildErrorPositionInformation(duplicateList, positionIndex, plateIndex));
                }
            }

            for (int index = 0; index < commandIndexesInner.Count; index++)
            {
                var innerIndex = commandIndexesInner[index];
                var outerIndex = commandIndexesOuter[index];

                foreach (var cycleRow in duplicateList)
                {
                    // The outer index is read from the row being validated and the inner index
                    // from each duplicate. The values are compared ordinally with !=.
                    if (cycleRowToValidate.Row[outerIndex].Value != cycleRow.Row[innerIndex].Value)
                    {
                        return new ValidationResult(true, "Pooling can only be applied if all variable values are identical. \n" + BuildErrorPositionInformation(cycleRowToValidate, positionIndex, plateIndex));
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// Columns marked as ignored are left out, and the command is matched with == on the
        /// command.
        /// </summary>
        private IEnumerable<SelectionColumn> MappedCommandsColumns(BaseCommand command)
        {
            return ColumnsList.Where(x=>x.IsIgnoredColumn == false).Where(x => x.Command == command);
        }

        /// <summary>
        /// Lets every column undo what ApplyMappingToCommand did to its command; it needs
        /// ColumnsList to exist.
        /// </summary>
        public void CleanupMappingsOnAbort()
        {
            foreach (SelectionColumn column in ColumnsList)
            {
                column.CleanupMappingToCommandState();
            }
        }

        public void Unlock384PositionsInPlate(int trayIndex, int rackIndex)
        {
            _method.Unlock384PositionsInPlate(trayIndex, rackIndex);
        }

        /// <summary>
        /// True when any locked vial has Row above 11 or Column equal to 1.
        /// </summary>
        private static bool AnyLocked384Position(Rack rack)
        {
            return rack.Vials.Any(x => (x.Row > 11 || x.Column == 1) && x.IsLocked);
        }

        /// <summary>
        /// Lists plates on the method's hotel that have a plate mapping, whose current rack
        /// definition has more rows than the mapped one, and that hold a vial matching
        /// AnyLocked384Position. With no method the list is empty. SingleOrDefault throws if two
        /// mappings share a tray and rack.
        /// </summary>
        public List<PlateInformation> GetInformationAboutPlatesThatNeedsToHavePositionsUnlocked()
        {
            var result = new List<PlateInformation>();
            if (_method == null)
            {
                return result;
            }
            for (int trayIndex = 0; trayIndex < _method.Hotel.Trays.Count; trayIndex++)
            {
                PositioningTray tray = _method.Hotel.Trays[trayIndex];

                for (int rackIndex = 0; rackIndex < tray.Count; rackIndex++)
                {
                    var plateMappping = PlateMappings.SingleOrDefault(p => p.TrayIndex.Equals(trayIndex) && p.RackIndex.Equals(rackIndex));

                    if (plateMappping != null && tray[rackIndex].RackDefinition.RowCount > plateMappping.RackDefinition.RowCount && AnyLocked384Position(tray[rackIndex]))
                    {
                        result.Add(new PlateInformation {PlateName = tray[rackIndex].Name, TrayIndex = trayIndex, RackIndex = rackIndex});
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Lists mapped plates that hold at least one locked vial from a locked assay step while
        /// the mapping would change the rack definition, compared by file name without extension.
        /// With no method the list is empty.
        /// </summary>
        public List<PlateInformation> GetGxpPlateInformation()
        {
            var result = new List<PlateInformation>();
            if (_method == null)
            {
                return result;
            }
            for (int trayIndex = 0; trayIndex < _method.Hotel.Trays.Count; trayIndex++)
            {
                PositioningTray tray = _method.Hotel.Trays[trayIndex];

                for (int rackIndex = 0; rackIndex < tray.Count; rackIndex++)
                {
                    var plateMappping = PlateMappings.SingleOrDefault(p => p.TrayIndex.Equals(trayIndex) && p.RackIndex.Equals(rackIndex));

                    if (plateMappping != null)
                    {
                        if (tray[rackIndex].Vials.Where(x => x.IsLocked).Select(x => new InjectPosition(new HotelPosition(trayIndex, rackIndex, x.Row, x.Column))).ToList().Any(_method.FromLockedAssayStep))
                        {
                            if (tray[rackIndex].RackDefinition.FileNameWithoutExtension != plateMappping.RackDefinition.FileNameWithoutExtension)
                            {
                                result.Add(new PlateInformation { PlateName = tray[rackIndex].Name, TrayIndex = trayIndex, RackIndex = rackIndex } );
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Applies every column's mapping to its command first, which changes the commands, and
        /// then splits the selected rows into cycle groups using the columns, plate mappings and
        /// channel selections.
        /// </summary>
        public IEnumerable<ICycleRows> GenerateCycleRows()
        {
            List<TableDataRow> dataRows = RowsSelectedForImport();
            foreach (SelectionColumn selectionColumn in ColumnsList)
            {
                selectionColumn.ApplyMappingToCommand();
            }
            return CycleRowExtractor.RowsByCycle(dataRows, ColumnsList, PlateMappings, _assayStep.ChannelSelections);
        }

        /// <summary>
        /// For every tray and rack of the hotel that has a mapping, puts in a new Rack when the
        /// mapped definition differs and keeps the old name. The new rack is built only from the
        /// definition, so nothing but the name comes across from the old one. When any column is a
        /// plate-id column, every mapped rack is then renamed to the mapping's TableName.
        /// </summary>
        public void UpdateTrays()
        {
            bool shouldOverrideTrayIdNames = HavePlateIdColumn();

            for (int trayIndex = 0; trayIndex < _hotel.Trays.Count; trayIndex++)
            {
                PositioningTray tray = _hotel.Trays[trayIndex];

                for (int rackIndex = 0; rackIndex < tray.Count; rackIndex++)
                {
                    var plateMappping = PlateMappings.SingleOrDefault(p => p.TrayIndex.Equals(trayIndex) && p.RackIndex.Equals(rackIndex));

                    if (plateMappping != null)
                    {
                        if (plateMappping.RackDefinition != tray[rackIndex].RackDefinition)
                        {
                            string name = tray[rackIndex].Name;
                            tray[rackIndex] = new Rack(plateMappping.RackDefinition);
                            tray[rackIndex].Name = name;
                        }
                        if (shouldOverrideTrayIdNames)
                        {
                            tray[rackIndex].Name = plateMappping.TableName;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects plate ids from all plate-id columns over included cells of selected rows,
        /// skipping blanks and keeping the first spelling when values differ only in case. For
        /// example "p1", "P1", "P2" gives "p1" and "P2".
        /// </summary>
        public List<string> PlateIds()
        {
            var plateIdCols = FindPlateIdColumns();
            if (plateIdCols == null)
            {
                return new List<string>();
            }
            var plateIds = new List<string>();
            foreach (SelectionColumn plateIdCol in plateIdCols)
            {
                var ids = ColumnData(RowsSelectedForImport(), plateIdCol).Where(cell => cell.IsIncluded).Select(t => t.Value).Distinct().ToList();
                foreach (string id in ids)
                {
                    if (!plateIds.Contains(id, StringComparer.CurrentCultureIgnoreCase) && !string.IsNullOrWhiteSpace(id))
                    {
                        plateIds.Add(id);
                    }
                }
            }
            return plateIds;
        }

        /// <summary>
        /// Like PlateIds but for one plate-id column, and blank ids are kept. index must be below
        /// the number of plate-id columns.
        /// </summary>
        public List<string> PlateIdsForPlateIdColumnIndex(int index)
        {
            var plateIdCols = FindPlateIdColumns();
            if (plateIdCols == null || plateIdCols.Count == 0)
            {
                return new List<string>();
            }
            var plateIds = new List<string>();
            var ids = ColumnData(RowsSelectedForImport(), plateIdCols[index]).Where(cell => cell.IsIncluded).Select(t => t.Value).Distinct().ToList();
            foreach (string id in ids)
            {
                if (!plateIds.Contains(id, StringComparer.CurrentCultureIgnoreCase))
                {
                    plateIds.Add(id);
                }
            }
            return plateIds;
        }

        /// <summary>
        /// When some position for this id is not a legal 96 position, only the rack definitions
        /// with RowCount 24 are offered; otherwise every available definition is.
        /// </summary>
        public IEnumerable<RackDefinition> LegalPlateTypes(string id)
        {
            if (!CanUse96Plate(id))
            {
                return _availableRackTypes.Where(r => r.RowCount == 24);
            }
            return _availableRackTypes;
        }

        /// <summary>
        /// First throws when no available definition has RowCount 24.
        /// </summary>
        public RackDefinition Default384WellMicroplateType()
        {
            return _availableRackTypes.First(r => r.RowCount == 24);
        }

        /// <summary>
        /// Without plate-id columns every position in the table is checked; otherwise only
        /// positions on rows with this plate id. No positions at all gives true, since All over
        /// nothing is true.
        /// </summary>
        private bool CanUse96Plate(string id)
        {
            var plateIdCols = FindPlateIdColumns();
            return ((plateIdCols == null || plateIdCols.Count == 0) ? AllPositions() : Positions(id)).All(s => s.IsLegal96Position);
        }

        /// <summary>
        /// For each plate-id column, gathers cells of position columns belonging to the same
        /// command, compared by Id, on selected rows whose plate cell equals id. The comparison is
        /// ordinal and case-sensitive, unlike the case-insensitive one in PlateIds. Each plate-id
        /// column must have a command.
        /// </summary>
        private IEnumerable<TableDataCell> Positions(string id)
        {
            var positionCols = FindPositionColumns();
            var plateIdCols = FindPlateIdColumns();
            var positions = new List<TableDataCell>();
            foreach (SelectionColumn plateIdColumn in plateIdCols)
            {
                int plateColumnIndex = ColumnsList.IndexOf(plateIdColumn);
                foreach (SelectionColumn column in positionCols.FindAll(p => p.Command != null && p.Command.Id == plateIdColumn.Command.Id))
                {
                    positions.AddRange(ColumnData(RowsSelectedForImport().Where(row => row.Cells[plateColumnIndex].Value == id), column));
                }
            }
            return positions;
        }

        /// <summary>
        /// Cells of every position column over all selected rows, with no plate filter.
        /// </summary>
        private IEnumerable<TableDataCell> AllPositions()
        {
            var positionCols = FindPositionColumns();
            if (positionCols == null)
            {
                return new List<TableDataCell>();
            }
            
            var positions = new List<TableDataCell>();
            foreach (SelectionColumn column in positionCols)
            {
                positions.AddRange(ColumnData(RowsSelectedForImport(), column));
            }
            return positions;
        }

        /// <summary>
        /// Looks the index up once per row; the column must belong to ColumnsList, since an index
        /// of -1 would fail.
        /// </summary>
        private IEnumerable<TableDataCell> ColumnData(IEnumerable<TableDataRow> rows, SelectionColumn column)
        {
            return rows.Select(row => row.Cells[ColumnsList.IndexOf(column)]);
        }

        /// <summary>
        /// Collects every error instead of stopping at the first. It requires at least one mapped
        /// column, a position column for each command with a plate-id column, and, once any command
        /// uses plate ids, a plate-id column for each command with positions unless those positions
        /// are all reagent bottle names. It also rejects duplicate mappings per command.
        /// </summary>
        public List<ColumnValidationError> ValidateColumnSelections()
        {
            var validationErrors = new List<ColumnValidationError>();

            FindAtLeastOneColumnMapping(validationErrors);

            bool existPlateIdColumnInSomeCommand = Commands.Any(HavePlateIdColumn);

            foreach (BaseCommand currentCommand in Commands)
            {
                if (HavePlateIdColumn(currentCommand) && !HavePositionColumn(currentCommand))
                {
                    validationErrors.Add(new ColumnValidationError(ColumnValidationErrorType.MissingPositionColumn, currentCommand));
                }

                if (existPlateIdColumnInSomeCommand && !HavePlateIdColumn(currentCommand) && HavePositionColumn(currentCommand))
                {
                    if (!HavePositionColumnWithOnlyReagentFlaskPositions(currentCommand))
                    {
                        validationErrors.Add(new ColumnValidationError(ColumnValidationErrorType.MissingPlateIdColumn, currentCommand));
                    }
                }

                FindDuplicateMappings(validationErrors, currentCommand);
            }

            return validationErrors;
        }

        /// <summary>
        /// Raises a single NoMappingSelected error without a command when no column has a mapping.
        /// </summary>
        private void FindAtLeastOneColumnMapping(List<ColumnValidationError> validationErrors)
        {
            if (Columns().All(c => !c.HasPlateMapping))
            {
                validationErrors.Add(new ColumnValidationError(ColumnValidationErrorType.NoMappingSelected, null));
            }
        }

        /// <summary>
        /// Adds one error per repeated mapping name and per repeated custom variable name; each
        /// list is skipped as a whole when its first group has a null key.
        /// </summary>
        private void FindDuplicateMappings(List<ColumnValidationError> validationErrors, BaseCommand command)
        {
            List<IGrouping<string, string>> duplicateMappings = IdentifyDuplicateMappings(command);
            if (duplicateMappings != null && duplicateMappings.Count > 0 && duplicateMappings[0].Key != null)
            {
                validationErrors.AddRange(
                    duplicateMappings.Select(duplicateMapping => new ColumnValidationError(ColumnValidationErrorType.MappingSelectedMoreThanOnce, command, duplicateMapping.Key.ToString())));
            }

            List<IGrouping<string, string>> customVariablesWithTheSameName = FindCustomVariablesAndGroupOnName(command);
            if (customVariablesWithTheSameName != null && customVariablesWithTheSameName.Count > 0 && customVariablesWithTheSameName[0].Key != null)
            {
                validationErrors.AddRange(customVariablesWithTheSameName.Select(duplicateCustomMapping => new ColumnValidationError(ColumnValidationErrorType.CustomMappingWithSameNameMoreThanOnce, command, duplicateCustomMapping.Key)));
            }
        }

        /// <summary>
        /// Groups the mapped custom columns of the command by variable name and keeps names used
        /// more than once.
        /// </summary>
        private List<IGrouping<string, string>> FindCustomVariablesAndGroupOnName(BaseCommand command)
        {
            var vars = ColumnsList.FindAll(c => c.HasPlateMapping && c.IsCustomColumn && c.Command != null && c.Command.Id == command.Id)
                .Select(c => c.VariableNameForCustomVariableColumnMapping)
                .GroupBy(c => c)
                .Where(c => c.Count() > 1)
                .ToList();

            return vars;
        }

        /// <summary>
        /// Same grouping for the mapped non-custom columns, by display name. For example, two
        /// columns of one command both shown as "Volume" form a single group and give one
        /// MappingSelectedMoreThanOnce error.
        /// </summary>
        private List<IGrouping<string, string>> IdentifyDuplicateMappings(BaseCommand command)
        {
            var dups = ColumnsList.FindAll(c => c.HasPlateMapping && !c.IsCustomColumn && c.Command != null && c.Command.Id == command.Id)
                .Select(c => c.MappingDisplayName)
                .GroupBy(c => c)
                .Where(c => c.Count() > 1)
                .ToList();
            return dups;
        }

        /// <summary>
        /// Matches the command by Id, while some other lookups here compare the command with ==.
        /// </summary>
        public bool HavePositionColumn(BaseCommand command)
        {
            return ColumnsList.Where(c => c.Command != null && c.Command.Id == command.Id).Any(c => c.IsPositionColumn);
        }

        public bool HavePositionColumn()
        {
            return ColumnsList.Any(c => c.IsPositionColumn);
        }

        public bool HavePlateIdColumn(BaseCommand command)
        {
            return ColumnsList.Where(c => c.Command != null && c.Command.Id == command.Id).Any(c => c.IsPlateIdColumn);
        }

        public bool HavePlateIdColumn()
        {
            return ColumnsList.Any(c => c.IsPlateIdColumn);
        }

        /// <summary>
        /// A command counts as imported when any column refers to it, whether that column is
        /// ignored or not.
        /// </summary>
        public IEnumerable<BaseCommand> NotImportedCommands()
        {
            var importedCommands = ColumnsList.Where(c => c.Command != null).Select(c => c.Command).Distinct();
            return Commands.Where(c => !importedCommands.Contains(c));
        }

        /// <summary>
        /// Adds up how many position rows each unmapped command builds for the step's channel
        /// selections.
        /// </summary>
        public int NotImportedPositionCount()
        {
            var notImportedCommands = NotImportedCommands().ToList();
            var channels = _assayStep.ChannelSelections;
            return notImportedCommands.Sum(c => c.BuildPositionRowList(channels).Count);
        }

        /// <summary>
        /// Looks only at the command's first position column. False when it has none or when no row
        /// is selected; otherwise every selected cell in it must be a reagent bottle name.
        /// </summary>
        public bool HavePositionColumnWithOnlyReagentFlaskPositions(BaseCommand command)
        {
            var commandPositionColumn = ColumnsList.FirstOrDefault(x => x.Command == command && x.IsPositionColumn);
            if (commandPositionColumn == null)
            {
                return false;
            }
            int positionIndex = ColumnsList.IndexOf(commandPositionColumn);

            var dataRows = RowsSelectedForImport();

            if (dataRows.Count == 0)
            {
                return false;
            }
            return dataRows.All(r => PositionParser.IsReagentBottleName(r.Cells[positionIndex].Value));
        }

        /// <summary>
        /// True when at least one plate position occurs more than once among the included position
        /// cells of the given plates.
        /// </summary>
        public bool IsPossibleToCombinePlates(IEnumerable<string> plateIds)
        {
            return FindDuplicateValues(plateIds.SelectMany(Positions)).Count > 0;
        }

        /// <summary>
        /// Grouping relies on how PlatePosition defines equality; a null first key makes the result
        /// empty.
        /// </summary>
        private static List<string> FindDuplicateValues(IEnumerable<TableDataCell> positions)
        {
            // Only included cells are counted here. Cells that are not included never produce a
            // duplicate.
            var dups = positions.Where(p => p.IsIncluded).Select(t => t.PlatePosition).GroupBy(g => g).Where(g => g.Count() > 1).ToList();
            if (dups.Count > 0 && dups[0].Key != null)
            {
                return dups.Select(p => p.Key.ToString()).ToList();
            }
            return new List<string>();
        }
        #endregion
        
        #region Column Mappings

        private List<SelectionColumn> FindPositionColumns()
        {
            return ColumnsList.FindAll(c => c.IsPositionColumn);
        }

        private List<SelectionColumn> FindPlateIdColumns()
        {
            return ColumnsList.FindAll(c => c.IsPlateIdColumn);
        }

        #endregion
        
        #region Hotel

        public List<string> PlateNames()
        {
            return _hotel.PlateNames();
        }

        public int TrayIndexForPlateName(string plateName)
        {
            return _hotel.TrayIndexFromPlateName(plateName);
        }

        public int PlateIndexForPlateName(string plateName)
        {
            return _hotel.PlateIndexFromPlateName(plateName);
        }

        /// <summary>
        /// Returns the hotel's own list, so changes to it affect the hotel.
        /// </summary>
        public List<PositioningTray> HotelTrays()
        {
            return _hotel.Trays;
        }

        /// <summary>
        /// Replaces the list reference; this must happen before UpdateTrays,
        /// UsesUnselectedPositions or the plate-information queries are used.
        /// </summary>
        public void UpdatePlateMappings(List<PlateMapping> mappings)
        {
            PlateMappings = mappings;
        }
        #endregion

        /// <summary>
        /// Only one callback is kept; a later call replaces the earlier one.
        /// </summary>
        public void SetUpdateCallback(IExternalDataUpdated callback)
        {
            _rowAndColumnUpdateCallback = callback;
        }

        /// <summary>
        /// A new list each call, holding only included rows and never the header row.
        /// </summary>
        public List<TableDataRow> RowsSelectedForImport()
        {
            return _rows.Where(r => r.IsIncluded && !r.IsHeaderRow).ToList();
        }

        /// <summary>
        /// With no plate-id column on any command there is nothing to check. Otherwise, for each
        /// selected row with a plate id it records the distinct plate names and the channel numbers
        /// of non-bottle positions, working out the channels from whether the mapped plate is a 96
        /// plate. The channel check runs before the tray check, and the first failure is returned.
        /// Every plate id in use must have a mapping in plateMappings, or First throws.
        /// </summary>
        public ValidationResult ValidatePlatePositions(List<PlateMapping> plateMappings)
        {
            var positions = RowsSelectedForImport();

            var platesUsedByRow = new Dictionary<TableDataRow, List<string>>();
            var channelsUsedByRow = new Dictionary<TableDataRow, List<int>>();

            if (!Commands.Any(HavePlateIdColumn))
            {
                return new ValidationResult(false, string.Empty);
            }

            foreach (var command in Commands)
            {
                var plateColumn = ColumnsList.FirstOrDefault(c => c.IsPlateIdColumn && c.Command == command);
                if (plateColumn != null)
                {
                    var posColumns = ColumnsList.Where(c => c.IsPositionColumn && c.Command == command).ToList();
                    int plateColumnId = ColumnsList.IndexOf(plateColumn);
                    foreach (var row in positions)
                    {
                        if (!string.IsNullOrWhiteSpace(row.Cells[plateColumnId].Value))
                        {
                            if (platesUsedByRow.ContainsKey(row))
                            {
                                String plateName = row.Cells[plateColumnId].Value;

                                // Names are compared ignoring case, so one plate written in
                                // different cases is stored once and listed once in a message.
                                if (platesUsedByRow[row].All(x => !x.Equals(plateName, StringComparison.CurrentCultureIgnoreCase)))
                                {
                                    platesUsedByRow[row].Add(plateName);
                                }
                            }
                            else
                            {
                                platesUsedByRow.Add(row, new List<string> {row.Cells[plateColumnId].Value});
                            }
                            // The plate type comes from the mapping for this row's plate id,
                            // compared ignoring case.
                            bool is96Plate = plateMappings.First(z => z.TableName.Equals(row.Cells[plateColumnId].Value, StringComparison.CurrentCultureIgnoreCase)).Is96Plate;
                            foreach (SelectionColumn column in posColumns)
                            {
                                int index = ColumnsList.IndexOf(column);
                                ImportedVialPosition pos = row.Cells[index].PlatePosition;
                                if (!pos.IsBottle)
                                {
                                    if (channelsUsedByRow.ContainsKey(row))
                                    {
                                        channelsUsedByRow[row].Add(pos.ChannelNumber(is96Plate));
                                    }
                                    else
                                    {
                                        channelsUsedByRow.Add(row, new List<int> {pos.ChannelNumber(is96Plate)});
                                    }
                                }
                            }
                        }
                    }
                }
            }
            ValidationResult result;
            if (!ValidateSameChannelIsUsed(channelsUsedByRow, out result))
            {
                return result;
            }
            if (!ValidateSameTrayIsUsed(plateMappings, platesUsedByRow, out result))
            {
                return result;
            }
            return new ValidationResult(false, string.Empty);
        }

        /// <summary>
        /// Takes the tray of each row's first plate and fails on the first row where another plate
        /// of that row maps to a different tray. Three or more names are joined with commas; two
        /// are joined with " and ", giving, for example, "Plates P1 and P2 are not on the same
        /// tray."
        /// </summary>
        private static bool ValidateSameTrayIsUsed(List<PlateMapping> plateMappings, Dictionary<TableDataRow, List<string>> platesUsedByRow, out ValidationResult validationResult)
        {
            validationResult = null;

            foreach (var row in platesUsedByRow.Keys)
            {
                if (!string.IsNullOrWhiteSpace(platesUsedByRow[row].First()))
                {
                    int trayIndex = plateMappings.First(z => z.TableName.Equals(platesUsedByRow[row].First(), StringComparison.CurrentCultureIgnoreCase)).TrayIndex;
                    if (platesUsedByRow[row].Distinct().Any(d => plateMappings.First(p => p.TableName.Equals(d, StringComparison.CurrentCultureIgnoreCase)).TrayIndex != trayIndex))
                    {
                        if (platesUsedByRow[row].Count > 2)
                        {
                            validationResult = new ValidationResult(true, "Plates " + string.Join(",", platesUsedByRow[row]) + " are not on the same tray.");
                        }
                        else
                        {
                            validationResult = new ValidationResult(true, "Plates " + string.Join(" and ", platesUsedByRow[row]) + " are not on the same tray.");
                        }
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Fails for the first row whose positions map to more than one channel number. For example
        /// channels 1, 1, 2 leave two distinct values, so the row fails.
        /// </summary>
        private static bool ValidateSameChannelIsUsed(Dictionary<TableDataRow, List<int>> channelsUsedByRow, out ValidationResult validationResult)
        {
            validationResult = null;

            foreach (var row in channelsUsedByRow.Keys)
            {
                if (channelsUsedByRow[row].Distinct().Count() > 1)
                {
                    validationResult = new ValidationResult(true, "There are positions on the same row that do not correspond to the same channel.");
                    return false;
                }
            }
            return true;
        }

        //Check if the data about to be imported contains positions that collides with unselected channels 
        public bool UsesUnselectedPositions()
        {
            // With every channel in use no position can fall on an unselected channel.
            if (_assayStep.ChannelSelections.All(ch => ch.IsChannelUsed))
            {
                return false;
            }
            var unusedChannels = _assayStep.ChannelSelections.Where(ch => !ch.IsChannelUsed).ToList();

            var positionColumns = FindPositionColumns();
            var plateIdColumns = FindPlateIdColumns();

            if (positionColumns == null || positionColumns.Count == 0)
            {
                return false;
            }

            foreach (var row in RowsSelectedForImport())
            {
                // Without a plate-id column each row uses the first mapping, so at least one
                // mapping has to exist.
                PlateMapping rowPlateMapping = PlateMappings[0];
                if (plateIdColumns.Count > 0)
                {
                    // Only the first plate-id column decides each row's plate, and its id must
                    // have a mapping, compared ignoring case, or First throws.
                    int plateIdColumnIndex = ColumnsList.IndexOf(plateIdColumns[0]);
                    string plateId = row.Cells[plateIdColumnIndex].Value;
                    rowPlateMapping = PlateMappings.First(pm => pm.TableName.Equals(plateId, StringComparison.CurrentCultureIgnoreCase));
                }

                foreach (var column in positionColumns)
                {
                    int index = ColumnsList.IndexOf(column);
                    if (IsUnusedPlatePosition(row.Cells[index].PlatePosition, rowPlateMapping, unusedChannels))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The channel number depends on whether the row's plate is a 96 plate; the position counts
        /// as unused when any unselected channel has that number.
        /// </summary>
        protected static bool IsUnusedPlatePosition(VialPosition position, PlateMapping rowPlateMapping, List<ChannelSelection> unusedChannels)
        {
            int channelNumber = position.ChannelNumber(rowPlateMapping.Is96Plate);
            return unusedChannels.Any(ch => ch.ChannelNumber == channelNumber);
        }

        /// <summary>
        /// Changes the assay step itself by marking every channel used, and recounts so
        /// NumberOfUsedChannels ends equal to the number of channel selections.
        /// </summary>
        public void EnableAllChannels()
        {
            NumberOfUsedChannels = 0;
            foreach (ChannelSelection channelSelection in _assayStep.ChannelSelections)
            {
                channelSelection.IsChannelUsed = true;
                NumberOfUsedChannels++;
            }
        }

        /// <summary>
        /// Removes each given cycle from the step's collection, for example the cycles attached to
        /// a validation exception by ApplyImportToCommands.
        /// </summary>
        public void RemoveCycles(List<CycleInstance> newCycles)
        {
            foreach (var cycle in newCycles)
            {
                _assayStep.CycleRunCollection.RemoveCycleInstance(cycle);
            }
        }

        /// <summary>
        /// Identifies one plate by name and by its tray and rack indexes in the hotel trays it was
        /// read from.
        /// </summary>
        public struct PlateInformation
        {
            public string PlateName;
            public int TrayIndex;
            public int RackIndex;
        }
    }
}
