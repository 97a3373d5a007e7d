/*
 * Imports tabular text from the clipboard or from a file the user picks, and applies it to method
 * steps. The text is parsed as CSV and squared into a grid: blank trailing cells are trimmed, then
 * short rows are padded. The grid goes to the model, and a new column-selection step is built
 * around it for the user to map columns to commands. ApplyChanges then runs validation and user
 * confirmations, updates trays, applies the import and closes through the navigation interface;
 * any refusal or failure cleans up the model's pending mappings. CurrentStep is null until a parse
 * succeeds, so InitiateDefaultColumnMapping must run only after ParseData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.Clipboard;
using Solrato.Platform20.Common.DataImport;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable;
using BusyMouseCursor = Solrato.Platform20.Common.Services.BusyMouseCursor;
using Properties = Solrato.Platform20.Control.MethodBuilderPresentation.Properties;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport
{
    public class ExternalDataImportViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Holds the parsed grid, commands and mappings; the same instance is handed to every
        /// ColumnSelectionViewModel this class creates.
        /// </summary>
        private readonly ExternalDataImportModel _model;
        private readonly IExternalDataImportNavigation _navigation;
        private readonly IClipboard _clipboard;
        private readonly IDialogService _dialogService;
        private readonly IList<ConcentrationUnitSetting> _concentrationUnitSettings;

        /// <summary>
        /// When true, DoApplyChanges also runs GxpValidation against plates and positions used by
        /// locked steps.
        /// </summary>
        private readonly bool _isGxpPublishedMode;
        private ColumnSelectionViewModel _currentStep;

        /// <summary>
        /// Replaced by a fresh step on every successful ParseData, and raises a change notification
        /// so the view rebinds.
        /// </summary>
        public ColumnSelectionViewModel CurrentStep
        {
            get { return _currentStep; }
            private set { SetAndRaise(value, () => CurrentStep, ref _currentStep); }
        }

        public ExternalDataImportModel Model => _model;

        public ExternalDataImportViewModel(ExternalDataImportModel model, IExternalDataImportNavigation navigation, IClipboard clipboard, IDialogService dialogService, bool isGxpPublishedMode, IList<ConcentrationUnitSetting> concentrationUnitSettings)
        {
            _model = model;
            _navigation = navigation;
            _clipboard = clipboard;
            _dialogService = dialogService;
            _isGxpPublishedMode = isGxpPublishedMode;
            _concentrationUnitSettings = concentrationUnitSettings;
        }

        /// <summary>
        /// Any exception from reading or parsing is caught and logged, and becomes a failed result
        /// with a localized message; the third argument is always false here.
        /// </summary>
        public ImportActionResult RetrieveDataFromClipboard()
        {
            var errorMessage = string.Empty;
            var success = true;
            try
            {
                ParseData(_clipboard.StringData());
            }
            catch (Exception e)
            {
                LogManager.Instance.GetLogger(GetType()).Error(e.Message);
                errorMessage = Properties.Resources.FailedToLoadDataFromClipboard;
                success = false;
            }
            return new ImportActionResult(success, errorMessage, false);
        }

        /// <summary>
        /// A cancelled dialog returns success with the third argument true, so callers can tell
        /// "nothing chosen" apart from "loaded". Only InvalidDataException, IOException and
        /// UnauthorizedAccessException are turned into a failed result; any other exception
        /// propagates.
        /// </summary>
        public ImportActionResult RetrieveDataFromFile()
        {
            var errorMessage = string.Empty;
            var success = true;
            try
            {
                var fileName = AskUserForFileToOpen();
                if (string.IsNullOrEmpty(fileName))
                {
                    return new ImportActionResult(true, errorMessage, true);
                }

                ParseData(GetFileDataAsString(fileName));
            }
            catch (InvalidDataException e)
            {
                LogManager.Instance.GetLogger(GetType()).Error(e.Message);
                errorMessage = Properties.Resources.FailedToLoadDataFromFile;
                success = false;
            }
            catch (IOException e)
            {
                LogManager.Instance.GetLogger(GetType()).Error(e.Message);
                errorMessage = Properties.Resources.FailedToLoadDataFromFile;
                success = false;
            }
            catch (UnauthorizedAccessException e)
            {
                LogManager.Instance.GetLogger(GetType()).Error(e.Message);
                errorMessage = Properties.Resources.FailedToLoadDataFromFile;
                success = false;
            }
            return new ImportActionResult(success, errorMessage, false);
        }

        //virtual for mock
        internal virtual string AskUserForFileToOpen()
        {
            var fileName = (string) null;
            // The dialog result is a nullable bool, so only an explicit true yields the chosen
            // name; false or null both give null.
            var result = _dialogService.ShowOpenFromFileDialog(ref fileName, "Definition file (*.csv;*.txt;*.tab) |*.csv;*.txt;*.tab|All Files (*.*)|*.*", ".csv", "Open from file", null);

            if (result == true)
            {
                return fileName;
            }
            return null;
        }

        //virtual for mock
        internal virtual string GetFileDataAsString(string fileName)
        {
            FileStream fsInput = null;
            try
            {
                // FileShare.ReadWrite lets a file still open for writing in another program be
                // read.
                fsInput = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // Decodes as Windows-1252 unless a byte order mark is found, in which case the
                // BOM's encoding is used instead.
                using (var streamInput = new StreamReader(fsInput, Encoding.GetEncoding(1252), true))
                {
                    // Ownership passes to the reader here, so the finally block disposes the
                    // stream only if the StreamReader constructor threw.
                    fsInput = null;
                    return streamInput.ReadToEnd();
                }
            }
            finally
            {
                fsInput?.Dispose();
            }
        }

        /// <summary>
        /// Trimming runs before padding so that blank trailing cells do not widen every row; an
        /// empty parse throws InvalidDataException, which RetrieveDataFromFile reports as a file
        /// load failure.
        /// </summary>
        internal void ParseData(string rawData)
        {
            var parsedData = CsvParser.Parse(rawData).ToList();
            if (parsedData.Count < 1)
            {
                throw new InvalidDataException("No valid data found");
            }
            parsedData = TrimEmptyColumnsAtEnd(parsedData);
            parsedData = EnsureSameNumberOfColumnsInAllRows(parsedData);
            _model.SetData(parsedData);
            CurrentStep = new ColumnSelectionViewModel(this, _model, _dialogService, _concentrationUnitSettings);
        }

        /// <summary>
        /// Drops whitespace-only cells from the end of each row but always keeps the first cell:
        /// ["a","b"," ",""] becomes ["a","b"], and ["",""] becomes [""]. Rows already ending in
        /// text are reused as the same array.
        /// </summary>
        internal static List<string[]> TrimEmptyColumnsAtEnd(List<string[]> parsedData)
        {
            // Fast path: if no row ends blank, the input list itself is returned untouched.
            var dataHasEmptyColumnsAtEnd = parsedData.Any(row => string.IsNullOrWhiteSpace(row[row.Length - 1]));
            if (!dataHasEmptyColumnsAtEnd)
            {
                return parsedData;
            }

            var trimmedData = new List<string[]>();
            foreach (var row in parsedData)
            {
                var trimIndex = row.Length - 1;
                if (!string.IsNullOrWhiteSpace(row[trimIndex]))
                {
                    trimmedData.Add(row);
                    continue;
                }
                while (trimIndex > 0 && string.IsNullOrWhiteSpace(row[trimIndex]))
                {
                    trimIndex--;
                }
                trimmedData.Add(row.Take(trimIndex + 1).ToArray());
            }
            return trimmedData;
        }

        /// <summary>
        /// Pads every shorter row to the widest row's length; the padded cells are null, not empty
        /// strings. For example, rows of widths 3 and 2 give a second row of [a, b, null].
        /// </summary>
        internal static List<string[]> EnsureSameNumberOfColumnsInAllRows(List<string[]> parsedData)
        {
            // Concatenating a 0 keeps Max from throwing on an empty list, which then yields a
            // width of 0.
            var maxNumberOfColumnsInRow = parsedData.Select(rowColumns => rowColumns.Length).Concat(new[] { 0 }).Max();
            var allRowsHaveSameNumberOfColumns = parsedData.All(row => row.Length == maxNumberOfColumnsInRow);
            if (allRowsHaveSameNumberOfColumns)
            {
                return parsedData;
            }
            var result = new List<string[]>();
            foreach (var row in parsedData)
            {
                if (row.Length == maxNumberOfColumnsInRow)
                {
                    result.Add(row);
                    continue;
                }
                var newRow = new string[maxNumberOfColumnsInRow];
                row.CopyTo(newRow, 0);
                result.Add(newRow);
            }
            return result;
        }

        /// <summary>
        /// Only a yes from the navigation prompt switches the model to auto-populating trays; the
        /// return value reports which answer was given.
        /// </summary>
        public bool AskUserTooFewPositionsAvailableChangeToAutoPopulate()
        {
            if (_navigation.AskUserTooFewPositionsAvailableChangeToAutoPopulate())
            {
                _model.SwitchToAutoPopulateTrays();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Closes without touching the model; nothing imported so far is applied.
        /// </summary>
        public void Cancel()
        {
            BusyMouseCursor.Show();
            _navigation.CloseDataImport(this);
        }

        /// <summary>
        /// Success closes the import inside DoApplyChanges; every false path, including user
        /// refusals, ends with the model's mappings cleaned up here.
        /// </summary>
        public void ApplyChanges()
        {
            BusyMouseCursor.Show();
            var success = DoApplyChanges();
            if (!success)
            {
                _model.CleanupMappingsOnAbort();
            }
        }

        /// <summary>
        /// The gates run in order: required variables, then GxP checks, then the remove-cycles
        /// question, then the unlock question. Each returns false before anything is changed, so a
        /// refusal leaves the step as it was.
        /// </summary>
        private bool DoApplyChanges()
        {
            var cycleRows = _model.GenerateCycleRows().ToList();
            var missingRequiredVariables = _model.ValidateGeneratedCycleRows(cycleRows);
            if (missingRequiredVariables.HasValidationError)
            {
                _dialogService.ShowMessageBoxWarning(missingRequiredVariables.ValidationMessage);
                return false;
            }

            if (_isGxpPublishedMode && !GxpValidation(cycleRows))
            {
                return false;
            }

            // The removal question is asked only when the option is set and the step actually has
            // cycles; the answer is kept in this flag for use further down.
            var needsToRemovePreviousCycles = _model.RemoveExistingCycles && _model.NumberOfCyclesInAssayStep > 0;
            if (needsToRemovePreviousCycles)
            {
                var userResponse = _dialogService.ShowMessageBoxYesNo("Existing cycles will be removed from the step before data is imported. Do you want to proceed?");
                if (userResponse != DialogResponse.Yes)
                {
                    return false;
                }
                // Cycles are removed only after the plate unlock prompt has been accepted.
            }

            var plateInfo = _model.GetInformationAboutPlatesThatNeedsToHavePositionsUnlocked();
            if (plateInfo.Count > 0)
            {
                var warningMessage = "The following plates have positions that needs to be unlocked due to plate type change:\n";
                foreach (var info in plateInfo)
                {
                    // Each non-empty plate name is followed by a line break in the warning text.
                    warningMessage += string.IsNullOrEmpty(info.PlateName) ? "Empty plate name" : info.PlateName + Environment.NewLine;
                }
                var buttonResult = _dialogService.ShowMessageBoxOkCancel(warningMessage + Environment.NewLine + "Do you want to continue?");
                if (buttonResult == DialogResponse.Ok) // user wants to unlock 384 positions
                {
                    foreach (var info in plateInfo)
                    {
                        // Positions are unlocked plate by plate using the tray and rack indexes
                        // reported by the model.
                        _model.Unlock384PositionsInPlate(info.TrayIndex, info.RackIndex);
                    }

                }
                else // abort importing
                {
                    return false;
                }
            }
            // Cycles are removed only here, after every prompt has passed, followed by the tray
            // update that the apply step relies on.
            if (needsToRemovePreviousCycles)
            {
                _navigation.RemoveAllCyclesInCurrentStep();
            }
            _model.UpdateTrays();
            try
            {
                BusyMouseCursor.Show();
                // The flask content is passed by ref because the model replaces it; the replaced
                // value is what CloseAfterImport receives.
                var flaskContent = _navigation.CurrentCustomReagentFlaskContent;
                // This method result in a new flask content
                var createdCycleInstances = _model.ApplyImportToCommands(cycleRows, ref flaskContent);
                _navigation.CloseAfterImport(createdCycleInstances, flaskContent, this);
                return true;
            }
            catch (ExternalDataImportValidationException e)
            {
                _dialogService.ShowMessageBox(e.Message, e.DialogButtons.ToArray(), DialogImage.Stop);
                _model.CleanupMappingsOnAbort();
                _model.RemoveCycles(e.CreatedCycleInstances);
                return false;
            }
        }

        /// <summary>
        /// There are two checks: plates whose type would change while a locked step uses them, then
        /// positions a locked step already uses. Either failure shows a warning and returns false.
        /// </summary>
        private bool GxpValidation(List<ICycleRows> cycleRows)
        {
            var listOfConflictPlates = _model.GetGxpPlateInformation();
            if (listOfConflictPlates.Count > 0)
            {
                var stringBuilder = "Import failed due to conflicting plate types. The following plates are used by a locked step and cannot be changed:\n";
                foreach (var info in listOfConflictPlates)
                {
                    stringBuilder += string.IsNullOrEmpty(info.PlateName) ? "Empty plate name" : info.PlateName + Environment.NewLine;
                }
                _dialogService.ShowMessageBoxWarning(stringBuilder);
                return false;
            }

            if (!_model.ValidateCycleRowsForGxpLockedPositions(cycleRows))
            {
                _dialogService.ShowMessageBoxWarning("Import failed due to conflicting positions. Positions are already used by a locked step.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Walks the columns and, for each mapping-enabled one, reads the cell at a running index
        /// into the first data row. The index advances only for enabled columns. A non-empty header
        /// cell selects a command matched by Id, or else by PartNameWithComment.
        /// </summary>
        public void InitiateDefaultColumnMapping()
        {
            var index = 0;
            foreach (var column in CurrentStep.Columns)
            {
                if (column.ColumnMappingIsEnabled)
                {
                    var cell = Model.DataRows()[0].Cells[index];
                    if (cell.IsHeaderCell && !string.IsNullOrEmpty(cell.Value))
                    {
                        var command = Model.Commands.FirstOrDefault(x => CompareCommand(x.Id, cell.Value)) ?? Model.Commands.FirstOrDefault(x => CompareCommand(x.PartNameWithComment, cell.Value));

                        if (command != null)
                        {
                            column.SelectedCommand = command;
                        }
                    }

                    // Picks a mapping whose display name matches the column's MappingId under
                    // CleanStringForColumnMapping normalization.
                    var mapping = column.ColumnMappings.FirstOrDefault(x => CompareColumnMapping(x.Mapping.DisplayName, column.MappingId))
                                  ?? column.ColumnMappings.FirstOrDefault(x => CompareColumnMapping(x.Mapping.DisplayName, column.MappingId))
                                  ?? column.ColumnMappings.FirstOrDefault(x => CompareColumnMapping(x.Mapping.DisplayName, column.MappingId));
                    
                    
                    // The mapping is assigned only if it is not disabled and no enabled column
                    // already uses a mapping with that display name under the same selected
                    // command, so one variable is not mapped twice per command.
                    if (mapping != null && !mapping.Disabled && (!(CurrentStep.Columns.Any(x => x.ColumnMappingIsEnabled &&
                                                                                             x.SelectedColumnMapping.DisplayName ==
                                                                                             mapping.DisplayName && 
                                                                                             x.SelectedCommand != null && x.SelectedCommand == column.SelectedCommand))))
                    {
                        column.SelectedColumnMapping = mapping;
                    }
                    index++;
                }
            }
        }

        /// <summary>
        /// A null on either side never matches, so columns or commands without a name are skipped.
        /// </summary>
        private bool CompareCommand(string string1, string string2)
        {
            if (string1 == null || string2 == null)
            {
                return false;
            }
            return CleanStringForCommand(string1).Equals(CleanStringForCommand(string2), StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Strips spaces, underscores and parentheses, then lowercases: "Sample_Volume (uL)"
        /// becomes "samplevolumeul".
        /// </summary>
        private string CleanStringForCommand(string value)
        {
            return value.Replace(" ", "").Replace("_", "").Replace("(", "").Replace(")", "").ToLower(CultureInfo.InvariantCulture);
        }

        private bool CompareColumnMapping(string string1, string string2)
        {
            if (string1 == null || string2 == null)
            {
                return false;
            }
            return CleanStringForColumnMapping(string1).Equals(CleanStringForColumnMapping(string2), StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Cuts at the first "(" and then strips spaces and underscores: "Sample Volume (uL)"
        /// becomes "samplevolume", so unit suffixes are ignored when matching.
        /// </summary>
        private string CleanStringForColumnMapping(string value)
        {
            var index = value.IndexOf("(", StringComparison.Ordinal); 
            string bracketRemoved;
            if (index != -1)
            {
                bracketRemoved = value.Substring(0, index);
            }
            else
            {
                bracketRemoved = value;
            }
            return bracketRemoved.Replace(" ", "").Replace("_", "").ToLower(CultureInfo.InvariantCulture);
        }
    }
}
